/*
 * Upgrades shapes in a Visio document by overriding the per-shape hooks of UpgradeToVersionBase
 * and editing each shape's rows and cells through the Ext_ helpers. The constructor builds three
 * tables of ShapeData rows. Each row is keyed either by an element-type string or by no type at
 * all. GeneralShapePostUpgrade applies these tables through UpdateActionRows, after mapping the
 * shape's master id onto one of those keys. The type-specific overrides make fixed sequences of
 * row deletions, row additions, formula writes and cell triggers instead: Task, SubProcess and
 * ExpandedSubProcess share UpgradeActivity, and Conversation and SubConversation share
 * UpgradeConversation. ShapeInPageUpGrade sets further cells from values the shape already holds.
 */
using App;
using App.Text;
using EvsaNor.Upgrade;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BpmnHelpers
{
    /// <summary>
    /// The three tables are filled once in the constructor and only read afterwards, so one
    /// instance can serve shape after shape without carrying anything over between them.
    /// </summary>
    internal class ShapeUpgrader : UpgradeToVersionBase
    {
        /// <summary>
        /// Rows appended by UpdateActionRows. Both entries are built without an element type, so
        /// they are offered to every master through the A() == null test, provided A() reads null
        /// for a row whose type was never set.
        /// </summary>
        private readonly List<ShapeData> rowsToAdd;

        /// <summary>
        /// Rows whose existing cells UpdateActionRows rewrites: 136 entries. The first four carry
        /// no element type and the rest are grouped by the key that the master id maps to.
        /// </summary>
        private readonly List<ShapeData> rowsToUpdate;

        /// <summary>
        /// Rows UpdateActionRows removes: 33 entries holding only a type and a name. Every one of
        /// them has a type, so a master whose key matches none of them loses no rows in that pass.
        /// </summary>
        private readonly List<ShapeData> rowsToDelete;

        /// <summary>
        /// All StringTable calls for the tables are made once per instance here rather than once
        /// per shape. Entry order inside a key's group is the order the update pass writes in.
        /// </summary>
        public ShapeUpgrader()
        {
            List<ShapeData> updates = new List<ShapeData>();
            // The null first argument leaves the element type unset. These four update rows
            // therefore reach every master, including an id such as lZ that maps to no typed
            // group.
            updates.Add(NewRow(null, StringTable.oI(), StringTable.oi(), StringTable.oJ(), StringTable.IN(), StringTable.jK()));
            updates.Add(NewRow(null, StringTable.Nk(), StringTable.oj(), StringTable.oK(), StringTable.jK(), StringTable.jK()));
            updates.Add(NewRow(null, StringTable.ok(), StringTable.oL(), StringTable.ol(), StringTable.jK(), StringTable.jK()));
            updates.Add(NewRow(null, StringTable.oM(), StringTable.om(), StringTable.oN(), StringTable.jK(), StringTable.jK()));
            // A null caption means the update pass leaves column 0 of the matched row untouched
            // and writes only column 16 and the two flag columns.
            updates.Add(NewRow(StringTable.Ex(), StringTable.on(), null, StringTable.oO(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oo(), null, StringTable.oP(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.op(), StringTable.oQ(), StringTable.oq(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oR(), null, StringTable.or(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oS(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oT(), null, StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oU(), null, StringTable.ou(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oV(), null, StringTable.ov(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oW(), null, StringTable.ow(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oX(), null, StringTable.ox(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oY(), null, StringTable.oy(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.oZ(), StringTable.oz(), StringTable.PA(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pa(), null, StringTable.PB(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pb(), null, StringTable.PC(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pc(), null, StringTable.PD(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pd(), StringTable.PE(), StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.PF(), StringTable.Pf(), StringTable.PG(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pg(), null, StringTable.PH(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Ph(), null, StringTable.PI(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pi(), null, StringTable.PJ(), StringTable.IN(), StringTable.IN()));
            // With only four arguments, both flags and the tag stay unset. The caption is null
            // too, so the update pass rewrites only column 16 of the matched row. The Ex rows that
            // follow, built the same way, behave alike.
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pj(), null, StringTable.PK()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pk(), StringTable.PL(), StringTable.Pl(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.PM(), StringTable.Pm(), StringTable.PN(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pn(), StringTable.PO(), StringTable.Po(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.PP(), StringTable.Pp(), StringTable.PQ(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pq(), null, StringTable.PR(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pr(), null, StringTable.PS()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Ps(), null, StringTable.PT()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pt(), null, StringTable.PU()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pu(), null, StringTable.PV()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pv(), null, StringTable.PW()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Pw(), null, StringTable.PX()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Px(), null, StringTable.PY()));
            updates.Add(NewRow(StringTable.Ex(), StringTable.Py(), null, StringTable.PZ()));
            // Rows keyed FR are reached only when the master id is FR itself, because
            // UpdateActionRows maps no other id onto this key. The same holds for the Fu, ib, Fv,
            // jk and iB groups.
            updates.Add(NewRow(StringTable.FR(), StringTable.Pz(), null, StringTable.or(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pA(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pa(), null, StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pB(), null, StringTable.ou(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pb(), null, StringTable.ov(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pC(), null, StringTable.ow(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pc(), null, StringTable.ox(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FR(), StringTable.pD(), null, StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pd(), null, StringTable.or(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pE(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pe(), null, StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pF(), null, StringTable.ou(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pf(), null, StringTable.ov(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pG(), null, StringTable.ow(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pg(), null, StringTable.ox(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pH(), null, StringTable.oy(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.ph(), null, StringTable.pI(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pi(), StringTable.pJ(), StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pj(), StringTable.pK(), StringTable.PG(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pk(), StringTable.pL(), StringTable.pl(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pM(), StringTable.pm(), StringTable.pN(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fu(), StringTable.pn(), StringTable.pO(), StringTable.po(), StringTable.IN(), StringTable.IN()));
            // FT rows serve both master FT and master FS, which UpdateActionRows renames to FT.
            // Together with the four untyped rows, an FS master has 27 update candidates, and each
            // is applied only if its cell exists.
            updates.Add(NewRow(StringTable.FT(), StringTable.pP(), null, StringTable.or(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pp(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pQ(), null, StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pq(), null, StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pR(), null, StringTable.ou(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pr(), null, StringTable.ov(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pS(), null, StringTable.ow(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.ps(), null, StringTable.ox(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pT(), null, StringTable.oy(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pt(), null, StringTable.pI(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pU(), null, StringTable.pu(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pV(), null, StringTable.pv(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pW(), null, StringTable.pw(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pX(), null, StringTable.px(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pY(), null, StringTable.PH(), StringTable.jK(), StringTable.IN()));
            // This row and the next repeat the Fu entries for pi and pj under the FT key. The
            // filter keeps the copies apart, so an FT master sets pj's first flag to jK while a Fu
            // master sets it to IN.
            updates.Add(NewRow(StringTable.FT(), StringTable.pi(), StringTable.pJ(), StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pj(), StringTable.pK(), StringTable.PG(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.py(), StringTable.pZ(), StringTable.pl(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pz(), StringTable.QA(), StringTable.pN(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.pn(), StringTable.pO(), StringTable.po(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.Qa(), StringTable.QB(), StringTable.Qb(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.FT(), StringTable.QC(), StringTable.Qc(), StringTable.QD(), StringTable.jK(), StringTable.IN()));
            // pM under FT takes the value Qd, where the Fu entry for the same row name uses pN.
            updates.Add(NewRow(StringTable.FT(), StringTable.pM(), StringTable.pm(), StringTable.Qd(), StringTable.jK(), StringTable.IN()));
            // The row QE appears under both ib and Fv with the same caption and value. The two
            // entries differ only in the first flag.
            updates.Add(NewRow(StringTable.ib(), StringTable.QE(), StringTable.Qe(), StringTable.Pe(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.QE(), StringTable.Qe(), StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.QF(), StringTable.Fv(), StringTable.or(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.Qf(), StringTable.QG(), StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.Qg(), StringTable.QH(), StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.Qh(), StringTable.Qe(), StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.QI(), StringTable.Qe(), StringTable.PG(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fv(), StringTable.Qi(), null, StringTable.PH(), StringTable.IN(), StringTable.IN()));
            // jk and iB share the row names QJ and Qj, but with their first flags swapped between
            // the two keys.
            updates.Add(NewRow(StringTable.jk(), StringTable.QJ(), null, StringTable.or(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.jk(), StringTable.Qj(), null, StringTable.os(), StringTable.IN(), StringTable.IN()));
            // fA rows apply to every master listed in BpmnJsonHelper.VisioFlowElements, since
            // UpdateActionRows maps each such id to fA.
            updates.Add(NewRow(StringTable.fA(), StringTable.QK(), null, StringTable.Qk(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.QL(), null, StringTable.pv(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Ql(), null, StringTable.QM(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Qm(), null, StringTable.or(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.QN(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Qn(), null, StringTable.ot(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.QO(), null, StringTable.ou(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Qo(), null, StringTable.ov(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.QP(), StringTable.Qp(), StringTable.pw(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.QQ(), StringTable.Qq(), StringTable.px(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.QR(), StringTable.Qr(), StringTable.QS(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Qs(), StringTable.QT(), StringTable.PA(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Qt(), StringTable.QU(), StringTable.PB(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.Qu(), StringTable.QV(), StringTable.PC(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.fA(), StringTable.PF(), StringTable.Pf(), StringTable.Pe(), StringTable.IN(), StringTable.IN()));
            // Fx rows are shared by masters FY, Fy and Fx, all of which collapse to this key.
            updates.Add(NewRow(StringTable.Fx(), StringTable.Qv(), StringTable.Fx(), StringTable.or(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.QW(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.Qw(), null, StringTable.PH(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.Pk(), StringTable.PL(), StringTable.Pl(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.PM(), StringTable.Pm(), StringTable.Pl(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.QX(), StringTable.PO(), StringTable.PN(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.Qx(), StringTable.Pp(), StringTable.Po(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.QY(), null, StringTable.Qy(), StringTable.IN(), StringTable.jK()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.QZ(), null, StringTable.NM(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.Qz(), null, StringTable.qA(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qa(), null, StringTable.qB(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qb(), null, StringTable.qC(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qc(), null, StringTable.qD(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qd(), null, StringTable.qE(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qe(), null, StringTable.qF(), StringTable.jK(), StringTable.jK()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qf(), null, StringTable.qG(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qg(), null, StringTable.qH(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qh(), null, StringTable.qI(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qi(), null, StringTable.qJ(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qj(), null, StringTable.qK(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.Fx(), StringTable.qk(), null, StringTable.qL(), StringTable.jK(), StringTable.IN()));
            // dz rows serve master dz and also master Fw, which UpdateActionRows renames to dz.
            updates.Add(NewRow(StringTable.dz(), StringTable.ql(), null, StringTable.PH(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.dz(), StringTable.qM(), null, StringTable.or(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.dz(), StringTable.qm(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.iB(), StringTable.QJ(), null, StringTable.or(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.iB(), StringTable.Qj(), null, StringTable.os(), StringTable.jK(), StringTable.IN()));
            updates.Add(NewRow(StringTable.iB(), StringTable.qN(), null, StringTable.PH(), StringTable.IN(), StringTable.IN()));
            updates.Add(NewRow(StringTable.iB(), StringTable.qn(), StringTable.qO(), StringTable.PI(), StringTable.IN(), StringTable.IN()));
            this.rowsToUpdate = updates;
            List<ShapeData> deletions = new List<ShapeData>();
            // Deletion rows carry no caption, value or flags; only the name matters.
            // UpdateActionRows turns that name into the target row by replacing NR() with
            // GetString9() before deleting.
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qo()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qP()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qp()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qQ()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qq()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qR()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qr()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qS()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qs()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qT()));
            deletions.Add(NewRow(StringTable.Ex(), StringTable.qt()));
            deletions.Add(NewRow(StringTable.FR(), StringTable.qU()));
            deletions.Add(NewRow(StringTable.FR(), StringTable.qu()));
            deletions.Add(NewRow(StringTable.Fu(), StringTable.qV()));
            deletions.Add(NewRow(StringTable.FT(), StringTable.qv()));
            deletions.Add(NewRow(StringTable.FT(), StringTable.qW()));
            deletions.Add(NewRow(StringTable.FT(), StringTable.qw()));
            // qq is also deleted for Ex, and qQ for both Ex and Fx. A name must be listed once
            // under each key it should apply to, because the filter matches a single key per
            // shape.
            deletions.Add(NewRow(StringTable.FT(), StringTable.qq()));
            deletions.Add(NewRow(StringTable.jk(), StringTable.qX()));
            deletions.Add(NewRow(StringTable.fA(), StringTable.qx()));
            deletions.Add(NewRow(StringTable.fA(), StringTable.qY()));
            deletions.Add(NewRow(StringTable.fA(), StringTable.qy()));
            deletions.Add(NewRow(StringTable.fA(), StringTable.qZ()));
            deletions.Add(NewRow(StringTable.Fx(), StringTable.qz()));
            deletions.Add(NewRow(StringTable.Fx(), StringTable.RA()));
            deletions.Add(NewRow(StringTable.Fx(), StringTable.Ra()));
            deletions.Add(NewRow(StringTable.Fx(), StringTable.qQ()));
            deletions.Add(NewRow(StringTable.dz(), StringTable.RB()));
            deletions.Add(NewRow(StringTable.Fv(), StringTable.Rb()));
            deletions.Add(NewRow(StringTable.Fv(), StringTable.RC()));
            deletions.Add(NewRow(StringTable.iB(), StringTable.Rc()));
            deletions.Add(NewRow(StringTable.iB(), StringTable.RD()));
            deletions.Add(NewRow(StringTable.iB(), StringTable.Rd()));
            this.rowsToDelete = deletions;
            List<ShapeData> additions = new List<ShapeData>();
            // Additions also carry the tag Rf. The add pass hands C(), c() and D() straight to
            // Ext_AddActionRow together with the name, caption and value.
            additions.Add(NewRow(null, StringTable.RE(), StringTable.Re(), StringTable.RF(), StringTable.IN(), StringTable.jK(), StringTable.Rf()));
            additions.Add(NewRow(null, StringTable.RG(), StringTable.Rg(), StringTable.RH(), StringTable.IN(), StringTable.jK(), StringTable.Rf()));
            this.rowsToAdd = additions;
        }

        /// <summary>
        /// Only non-null arguments are stored, so any field left out keeps whatever a new ShapeData
        /// starts with. The two-argument form builds deletion rows, the four-argument form builds
        /// rows that touch only caption and value, and the full form also sets flags or a tag.
        /// </summary>
        private static ShapeData NewRow(string elementType, string rowName, string caption = null, string value = null, string firstFlag = null, string secondFlag = null, string tag = null)
        {
            ShapeData row = new ShapeData();
            if (elementType != null)
            {
                row.A(elementType);
            }
            // rowName is set unconditionally, so every row has a name even when every other
            // argument is null. Deletion rows rely on nothing else.
            row.a(rowName);
            if (caption != null)
            {
                row.B(caption);
            }
            if (value != null)
            {
                row.b(value);
            }
            if (firstFlag != null)
            {
                row.C(firstFlag);
            }
            if (secondFlag != null)
            {
                row.c(secondFlag);
            }
            if (tag != null)
            {
                row.D(tag);
            }
            return row;
        }

        /// <summary>
        /// Each deletion in section 240 is followed by an action row added in its place, except the
        /// final deletion of Ro. The Rh removal and the RI row that follows it also open
        /// Upgrade_DataStore.
        /// </summary>
        protected override void Upgrade_DataObject(Shape sourceShape)
        {
            sourceShape.Ext_DeleteRow(240, StringTable.Rh());
            // The fourth argument, GetString9(), is the same text that UpdateActionRows
            // substitutes for NR() in row names.
            sourceShape.Ext_AddActionRow(StringTable.RI(), StringTable.Ri(), StringTable.Qe(), StringTable.GetString9(), StringTable.RJ(), true);
            sourceShape.Ext_DeleteRow(240, StringTable.Rj());
            sourceShape.Ext_AddActionRow(StringTable.RK(), StringTable.Rk(), StringTable.RL(), StringTable.GetString9(), StringTable.Rl(), true);
            sourceShape.Ext_DeleteRow(240, StringTable.RM());
            sourceShape.Ext_AddActionRow(StringTable.Rm(), StringTable.RN(), StringTable.Rn(), StringTable.GetString9(), StringTable.RO(), true);
            sourceShape.Ext_DeleteRow(240, StringTable.Ro());
        }

        /// <summary>
        /// Same first step as Upgrade_DataObject, but the added RI row takes RP and eW where the
        /// data-object version uses Ri and RJ.
        /// </summary>
        protected override void Upgrade_DataStore(Shape sourceShape)
        {
            sourceShape.Ext_DeleteRow(240, StringTable.Rh());
            sourceShape.Ext_AddActionRow(StringTable.RI(), StringTable.RP(), StringTable.Qe(), StringTable.GetString9(), StringTable.eW(), true);
        }

        /// <summary>
        /// The table pass runs first, so the deletions below act on the shape as UpdateActionRows
        /// left it. For master lZ, which maps to no typed key, that pass applies only the four
        /// untyped updates and the two additions; Rp and RQ are then removed here.
        /// </summary>
        protected override void GeneralShapePostUpgrade(Shape newShape, string shapeMasterId)
        {
            this.UpdateActionRows(newShape, shapeMasterId);
            if (shapeMasterId == StringTable.lZ())
            {
                newShape.Ext_DeleteRow(240, StringTable.Rp());
                newShape.Ext_DeleteRow(240, StringTable.RQ());
            }
        }

        /// <summary>
        /// Conversation and SubConversation get identical treatment through UpgradeConversation.
        /// </summary>
        protected override void Upgrade_Conversation(Shape sourceShape)
        {
            this.UpgradeConversation(sourceShape);
        }

        protected override void Upgrade_SubConversation(Shape sourceShape)
        {
            this.UpgradeConversation(sourceShape);
        }

        /// <summary>
        /// Only this override removes the ten rows from RS to Rw, and it does so after
        /// UpgradeActivity has run. The RR action row, by contrast, is added before the shared
        /// activity changes.
        /// </summary>
        protected override void Upgrade_ExpandedSubProcess(Shape sourceShape)
        {
            sourceShape.Ext_DeleteRow(240, StringTable.Rq());
            sourceShape.Ext_AddActionRow(StringTable.RR(), StringTable.Rr(), StringTable.PE(), StringTable.GetString9(), StringTable.eW(), true);
            this.UpgradeActivity(sourceShape);
            sourceShape.Ext_DeleteRow(240, StringTable.RS());
            sourceShape.Ext_DeleteRow(240, StringTable.Rs());
            sourceShape.Ext_DeleteRow(240, StringTable.RT());
            sourceShape.Ext_DeleteRow(240, StringTable.Rt());
            sourceShape.Ext_DeleteRow(240, StringTable.RU());
            sourceShape.Ext_DeleteRow(240, StringTable.Ru());
            sourceShape.Ext_DeleteRow(240, StringTable.RV());
            sourceShape.Ext_DeleteRow(240, StringTable.Rv());
            sourceShape.Ext_DeleteRow(240, StringTable.RW());
            sourceShape.Ext_DeleteRow(240, StringTable.Rw());
        }

        /// <summary>
        /// Task and SubProcess go through UpgradeActivity with no further steps of their own.
        /// </summary>
        protected override void Upgrade_Task(Shape sourceShape)
        {
            this.UpgradeActivity(sourceShape);
        }

        protected override void Upgrade_SubProcess(Shape sourceShape)
        {
            this.UpgradeActivity(sourceShape);
        }

        /// <summary>
        /// The method works in two rounds. The first sets cells and triggers oZ, Pa, Pb and Pc. The
        /// second reassigns several of those cells and triggers the same four again, so each round
        /// evaluates them against a different set of formulas.
        /// </summary>
        private void UpgradeActivity(Shape sourceShape)
        {
            // The result of Ext_AddPropRow is used as the row index in section 243, so the next
            // three writes set columns 5, 3 and 0 of the new row. A user row under the same RX
            // name follows.
            var i = sourceShape.Ext_AddPropRow(StringTable.RX(), true);
            sourceShape.get_CellsSRC(243, i, 5).FormulaU = StringTable.Fg();
            sourceShape.get_CellsSRC(243, i, 3).FormulaU = StringTable.Rx();
            sourceShape.get_CellsSRC(243, i, 0).FormulaU = StringTable.iI();
            sourceShape.Ext_AddUserRow(StringTable.RX(), StringTable.RY(), true);
            // The Rz passed here is also the formula first written into rg, which the second round
            // later replaces with rZ.
            sourceShape.Ext_AddActionRow(StringTable.Ry(), StringTable.RZ(), StringTable.hf(), null, StringTable.Rz(), StringTable.rA(), StringTable.IN(), StringTable.IN(), StringTable.jK(), true);
            sourceShape.Ext_GetCell(StringTable.ra()).FormulaU = StringTable.rB();
            sourceShape.Ext_GetCell(StringTable.rb()).FormulaU = StringTable.rC();
            sourceShape.Ext_GetCell(StringTable.rc()).FormulaU = StringTable.rD();
            sourceShape.Ext_GetCell(StringTable.rd()).FormulaU = StringTable.rE();
            sourceShape.Ext_GetCell(StringTable.re()).FormulaU = StringTable.rF();
            sourceShape.Ext_GetCell(StringTable.rf()).FormulaU = StringTable.rG();
            sourceShape.Ext_GetCell(StringTable.rg()).FormulaU = StringTable.Rz();
            // Cell.Trigger evaluates a cell's formula. These four cells share names with the Ex
            // update entries for oZ, Pa, Pb and Pc.
            sourceShape.Ext_GetCell(StringTable.oZ()).Trigger();
            sourceShape.Ext_GetCell(StringTable.Pa()).Trigger();
            sourceShape.Ext_GetCell(StringTable.Pb()).Trigger();
            sourceShape.Ext_GetCell(StringTable.Pc()).Trigger();
            sourceShape.Ext_GetCell(StringTable.rH()).FormulaU = StringTable.rh();
            sourceShape.Ext_GetCell(StringTable.rI()).FormulaU = StringTable.ri();
            sourceShape.Ext_GetCell(StringTable.rJ()).FormulaU = StringTable.rj();
            sourceShape.Ext_GetCell(StringTable.rK()).FormulaU = StringTable.rk();
            sourceShape.Ext_GetCell(StringTable.rL()).FormulaU = StringTable.rl();
            // rM is removed between the two rounds, so it is already gone when the second set of
            // triggers runs.
            sourceShape.Ext_DeleteRow(240, StringTable.rM());
            // rm gets rN here and rY later in this method, so only rY remains. rg likewise ends
            // with rZ, while Rz was its formula during the first trigger round.
            sourceShape.Ext_GetCell(StringTable.rm()).FormulaU = StringTable.rN();
            // rL serves twice: as the name of a cell set just above, and as the formula written
            // into rn.
            sourceShape.Ext_GetCell(StringTable.rn()).FormulaU = StringTable.rL();
            sourceShape.Ext_GetCell(StringTable.rO()).FormulaU = StringTable.ro();
            sourceShape.Ext_GetCell(StringTable.rP()).FormulaU = StringTable.rp();
            sourceShape.Ext_GetCell(StringTable.rQ()).FormulaU = StringTable.rq();
            sourceShape.Ext_GetCell(StringTable.rR()).FormulaU = StringTable.rr();
            sourceShape.Ext_GetCell(StringTable.rS()).FormulaU = StringTable.rs();
            // The nine cells from rT through rx all receive the same formula, rt.
            sourceShape.Ext_GetCell(StringTable.rT()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rU()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.ru()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rV()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rv()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rW()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rw()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rX()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rx()).FormulaU = StringTable.rt();
            sourceShape.Ext_GetCell(StringTable.rm()).FormulaU = StringTable.rY();
            sourceShape.Ext_GetCell(StringTable.ry()).FormulaU = StringTable.rZ();
            sourceShape.Ext_GetCell(StringTable.rg()).FormulaU = StringTable.rZ();
            sourceShape.Ext_GetCell(StringTable.rz()).FormulaU = StringTable.rZ();
            sourceShape.Ext_GetCell(StringTable.SA()).FormulaU = StringTable.rZ();
            // The second round triggers Pa before oZ, the reverse of the first round, after ry,
            // rg, rz and SA have all been set to rZ.
            sourceShape.Ext_GetCell(StringTable.Pa()).Trigger();
            sourceShape.Ext_GetCell(StringTable.oZ()).Trigger();
            sourceShape.Ext_GetCell(StringTable.Pb()).Trigger();
            sourceShape.Ext_GetCell(StringTable.Pc()).Trigger();
            // Only children named Sa, SB or Sc are edited and any other child is skipped. A
            // matched child's formula is written back even when the search text does not occur in
            // it.
            foreach (Shape subShape in sourceShape.Shapes)
            {
                if (subShape.Name != StringTable.Sa())
                {
                    if (subShape.Name != StringTable.SB())
                    {
                        if (subShape.Name != StringTable.Sc())
                        {
                            continue;
                        }
                        // FormulaForceU stores the formula even in a cell protected by GUARD. The
                        // Sb-to-SC substitution here is the same one applied to GB on SB children.
                        subShape.Ext_GetCell(StringTable.fy()).FormulaForceU = subShape.Ext_GetCell(StringTable.fy()).FormulaU.Replace(StringTable.Sb(), StringTable.SC());
                    }
                    else
                    {
                        // og becomes rE, which is the formula written into rd earlier in this
                        // method. GB then gets the Sb-to-SC substitution.
                        subShape.Ext_GetCell(StringTable.Ga()).FormulaForceU = subShape.Ext_GetCell(StringTable.Ga()).FormulaU.Replace(StringTable.og(), StringTable.rE());
                        subShape.Ext_GetCell(StringTable.GB()).FormulaForceU = subShape.Ext_GetCell(StringTable.GB()).FormulaU.Replace(StringTable.Sb(), StringTable.SC());
                    }
                }
                else
                {
                    // The Sa child's cells fY, fy and fZ have oH replaced by rC, which is the
                    // formula written into rb earlier in this method.
                    subShape.Ext_GetCell(StringTable.fY()).FormulaForceU = subShape.Ext_GetCell(StringTable.fY()).FormulaU.Replace(StringTable.oH(), StringTable.rC());
                    subShape.Ext_GetCell(StringTable.fy()).FormulaForceU = subShape.Ext_GetCell(StringTable.fy()).FormulaU.Replace(StringTable.oH(), StringTable.rC());
                    subShape.Ext_GetCell(StringTable.fZ()).FormulaForceU = subShape.Ext_GetCell(StringTable.fZ()).FormulaU.Replace(StringTable.oH(), StringTable.rC());
                }
            }
        }

        /// <summary>
        /// Maps the master id to a table key, then applies matching deletions, additions and
        /// updates in that order, so a row added here is never hit by the same call's deletion
        /// pass. FO and Fo give Ex; FS gives FT; a VisioFlowElements id gives fA; FY, Fy and Fx
        /// give Fx; Fw gives dz; any other id stays as it is.
        /// </summary>
        private void UpdateActionRows(Shape sourceShape, string shapeMasterId)
        {
            var visioElementType = shapeMasterId;
            if (visioElementType != StringTable.FO())
            {
                if (visioElementType != StringTable.Fo())
                {
                    if (visioElementType == StringTable.FS())
                    {
                        visioElementType = StringTable.FT();
                    }
                    else if (BpmnJsonHelper.VisioFlowElements.Contains<string>(visioElementType))
                    {
                        // The VisioFlowElements test comes before the FY, Fy and Fx checks. An id
                        // listed there therefore gets fA even if it would otherwise have matched
                        // one of those branches.
                        visioElementType = StringTable.fA();
                    }
                    else if (visioElementType != StringTable.FY())
                    {
                        if (visioElementType != StringTable.Fy())
                        {
                            if (visioElementType != StringTable.Fx())
                            {
                                if (visioElementType == StringTable.Fw())
                                {
                                    visioElementType = StringTable.dz();
                                }
                            }
                            else
                            {
                                visioElementType = StringTable.Fx();
                            }
                        }
                        else
                        {
                            visioElementType = StringTable.Fx();
                        }
                    }
                    else
                    {
                        visioElementType = StringTable.Fx();
                    }
                }
                else
                {
                    visioElementType = StringTable.Ex();
                }
            }
            else
            {
                visioElementType = StringTable.Ex();
            }
            // The three queries are deferred and run inside the loops below. Each keeps rows whose
            // A() equals the key or is null. An id no branch changed, such as FR, Fu, Fv, ib, jk,
            // iB or lZ, is itself the key, which is how rows typed with those strings are reached.
            IEnumerable<ShapeData> deleteRows = 
                from u in this.rowsToDelete
                where u.A() == visioElementType || u.A() == null
                select u;
            IEnumerable<ShapeData> addRows = 
                from u in this.rowsToAdd
                where u.A() == visioElementType || u.A() == null
                select u;
            IEnumerable<ShapeData> cellRows = 
                from u in this.rowsToUpdate
                where u.A() == visioElementType || u.A() == null
                select u;
            foreach (ShapeData replaceShapeDataConfig in deleteRows)
            {
                // The row to delete is named by replacing NR() with GetString9() in the stored
                // name. The same derived name is the first argument of each added row below.
                sourceShape.Ext_DeleteRow(240, replaceShapeDataConfig.a().Replace(StringTable.NR(), StringTable.GetString9()));
            }
            foreach (ShapeData replaceShapeDataConfig1 in addRows)
            {
                // The stored name a() goes in unchanged as the second argument, next to the
                // derived one. Two fixed jK arguments sit between b() and the flags C() and c().
                sourceShape.Ext_AddActionRow(replaceShapeDataConfig1.a().Replace(StringTable.NR(), StringTable.GetString9()), replaceShapeDataConfig1.a(), replaceShapeDataConfig1.B(), replaceShapeDataConfig1.b(), StringTable.jK(), StringTable.jK(), replaceShapeDataConfig1.C(), replaceShapeDataConfig1.c(), replaceShapeDataConfig1.D(), true);
            }
            foreach (ShapeData replaceShapeDataConfig2 in cellRows)
            {
                // Updates look the cell up by the unreplaced name a(), unlike the delete and add
                // passes. A row whose cell is absent is skipped rather than created.
                if (!sourceShape.Ext_IfCellExist(replaceShapeDataConfig2.a()))
                {
                    continue;
                }
                // The cell's row index addresses the other cells of that row through get_CellsSRC,
                // which takes a short, hence the cast.
                int row = sourceShape.Ext_GetCell(replaceShapeDataConfig2.a()).Row;
                if (replaceShapeDataConfig2.B() != null)
                {
                    // B() goes into column 0 between two GetString87() values, C() and c() go to
                    // columns 8 and 9 as they are, and b() goes to column 16 wrapped like B().
                    // Each write needs its getter to be non-null, so a row given only a value
                    // changes column 16 alone.
                    sourceShape.get_CellsSRC(240, (short)row, 0).FormulaU = string.Concat(StringTable.GetString87(), replaceShapeDataConfig2.B(), StringTable.GetString87());
                }
                if (replaceShapeDataConfig2.C() != null)
                {
                    sourceShape.get_CellsSRC(240, (short)row, 8).FormulaU = replaceShapeDataConfig2.C();
                }
                if (replaceShapeDataConfig2.c() != null)
                {
                    sourceShape.get_CellsSRC(240, (short)row, 9).FormulaU = replaceShapeDataConfig2.c();
                }
                if (replaceShapeDataConfig2.b() != null)
                {
                    sourceShape.get_CellsSRC(240, (short)row, 16).FormulaU = string.Concat(StringTable.GetString87(), replaceShapeDataConfig2.b(), StringTable.GetString87());
                }
                if (replaceShapeDataConfig2.D() == null)
                {
                    continue;
                }
                sourceShape.get_CellsSRC(240, (short)row, 6).FormulaU = replaceShapeDataConfig2.b();
            }
        }

        /// <summary>
        /// Adds a property row and a user row under the name SD, sets jV and SF from the current jt
        /// value, and sets Sf. It then rewrites fx on each Sg child and replaces two action rows
        /// with a new SJ row. The jt mapping matches the one ShapeInPageUpGrade applies to masters
        /// Fw and dz.
        /// </summary>
        private void UpgradeConversation(Shape sourceShape)
        {
            // The returned index selects the new row in section 243, so its column 5 can be set to
            // NN.
            var i = sourceShape.Ext_AddPropRow(StringTable.SD(), true);
            sourceShape.get_CellsSRC(243, i, 5).FormulaU = StringTable.NN();
            sourceShape.Ext_AddUserRow(StringTable.SD(), StringTable.jV(), true);
            // dz or Sd sets jV to jK. SE or Se set jV to IN and SF to jU or jw respectively. A
            // null value or any other value leaves both cells as they were.
            string str = sourceShape.Ext_GetCellValue(StringTable.jt());
            if (str != null)
            {
                if (str == StringTable.dz() || str == StringTable.Sd())
                {
                    sourceShape.Ext_GetCell(StringTable.jV()).FormulaU = StringTable.jK();
                }
                else if (str == StringTable.SE())
                {
                    sourceShape.Ext_GetCell(StringTable.jV()).FormulaU = StringTable.IN();
                    sourceShape.Ext_GetCell(StringTable.SF()).FormulaU = StringTable.jU();
                }
                else if (str == StringTable.Se())
                {
                    sourceShape.Ext_GetCell(StringTable.jV()).FormulaU = StringTable.IN();
                    sourceShape.Ext_GetCell(StringTable.SF()).FormulaU = StringTable.jw();
                }
            }
            // Sf is set to SG whatever jt held.
            sourceShape.Ext_GetCell(StringTable.Sf()).FormulaU = StringTable.SG();
            // Only children named Sg are changed. Each has SH replaced by Sh in fx and that cell
            // is then triggered, so the new formula is evaluated straight away.
            foreach (Shape shape in sourceShape.Shapes)
            {
                if (shape.Name != StringTable.Sg())
                {
                    continue;
                }
                shape.Ext_GetCell(StringTable.fx()).FormulaForceU = shape.Ext_GetCell(StringTable.fx()).FormulaU.Replace(StringTable.SH(), StringTable.Sh());
                shape.Ext_GetCell(StringTable.fx()).Trigger();
            }
            // SI and Si are removed before the SJ row is added. The added row passes Sh, the same
            // text substituted into the children above, and leaves its last three optional values
            // null.
            sourceShape.Ext_DeleteRow(240, StringTable.SI());
            sourceShape.Ext_DeleteRow(240, StringTable.Si());
            sourceShape.Ext_AddActionRow(StringTable.SJ(), StringTable.Sj(), StringTable.SK(), StringTable.GetString9(), StringTable.jK(), StringTable.Sh(), null, null, null, true);
        }

        /// <summary>
        /// Unlike the protected hooks, this override is public and takes the master id and the
        /// shape directly. It adjusts cells from values the shape already holds and adds or removes
        /// no rows.
        /// </summary>
        public override void ShapeInPageUpGrade(string shapeMasterId, Shape newShape)
        {
            // Fw and dz are the two ids that UpdateActionRows sends to the dz key. Here they get
            // the same jt-to-jV/SF mapping as UpgradeConversation.
            if (new string[] { StringTable.Fw(), StringTable.dz() }.Contains<string>(shapeMasterId))
            {
                string str = newShape.Ext_GetCellValue(StringTable.jt());
                if (str != null)
                {
                    if (str == StringTable.dz() || str == StringTable.Sd())
                    {
                        newShape.Ext_GetCell(StringTable.jV()).FormulaU = StringTable.jK();
                    }
                    else if (str == StringTable.SE())
                    {
                        newShape.Ext_GetCell(StringTable.jV()).FormulaU = StringTable.IN();
                        newShape.Ext_GetCell(StringTable.SF()).FormulaU = StringTable.jU();
                    }
                    else if (str == StringTable.Se())
                    {
                        newShape.Ext_GetCell(StringTable.jV()).FormulaU = StringTable.IN();
                        newShape.Ext_GetCell(StringTable.SF()).FormulaU = StringTable.jw();
                    }
                }
            }
            // For masters Ex and FO, Kp can be written up to three times and the last write wins.
            // With Sk equal to SL, oG equal to IN and of equal to IN, Kp goes to Kr, then KR, and
            // ends as KQ. With Sk equal to SM, only iL changes at that first step.
            if (new string[] { StringTable.Ex(), StringTable.FO() }.Contains<string>(shapeMasterId))
            {
                // Sk is read separately for each comparison. A value other than SL or SM leaves iL
                // and Kp untouched at this step, though the oG and of checks still apply.
                if (newShape.Ext_GetCellValue(StringTable.Sk()) == StringTable.SL())
                {
                    newShape.Ext_GetCell(StringTable.iL()).FormulaU = StringTable.Sl();
                    newShape.Ext_GetCell(StringTable.Kp()).FormulaU = StringTable.Kr();
                }
                else if (newShape.Ext_GetCellValue(StringTable.Sk()) == StringTable.SM())
                {
                    newShape.Ext_GetCell(StringTable.iL()).FormulaU = StringTable.JM();
                }
                if (newShape.Ext_GetCellValue(StringTable.oG()) == StringTable.IN())
                {
                    newShape.Ext_GetCell(StringTable.Kp()).FormulaU = StringTable.KR();
                }
                if (newShape.Ext_GetCellValue(StringTable.of()) == StringTable.IN())
                {
                    newShape.Ext_GetCell(StringTable.Kp()).FormulaU = StringTable.KQ();
                }
            }
        }
    }
}
