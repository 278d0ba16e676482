/*
 * Caches the masters of the collaboration stencil document, keyed by universal name, and builds
 * the dictionary on the first read of Masters; Dispose drops the cache so the next read rebuilds
 * it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;
using EvsaNor.API;
using EvsaNor.Forms;
using EvsaNor.Utils;

namespace EvsaNor.Upgrade
{
    public class NewStencils: IDisposable
    {
        private Document _document;
        private Dictionary<String, Master> _masters;        

        /// <summary>
        /// The masters of the add-in's BPMN stencil by name, read on first use.
        /// </summary>
        public Dictionary<String, Master> Masters
        {
            get
            {
                if (_masters == null)
                {
                    InitializeMasters(VisioMacroUtil.GetCollaboration(VisioGarlatorServiceClient.Instance.VisioApplication));
                }
                return _masters;
            }
        }

        private void InitializeMasters(Document document)
        {
            _masters = new Dictionary<String, Master>();
            // Masters that share a universal name collapse to the last one enumerated.
            foreach (Master master in document.Masters)
            {
                _masters[master.NameU] = master;
            }
        }
        public void Dispose()
        {
            if (_document != null)
            {
                _document.Close();
                _document = null;
            }            
            _masters = null;
        }
    }
}
