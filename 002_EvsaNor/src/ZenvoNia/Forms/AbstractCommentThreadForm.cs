/*
 * Base form for a borderless, always-on-top comment popup that hosts the embedded browser under a
 * close strip. Its window region is a speech bubble with a pointer at the bottom-left. ShowForm
 * stores an anchor point and loads a URL. Save, which the page can reach because the form is the
 * browser's scripting object, resizes the form to the browser content and puts the pointer tip on
 * that anchor. Deactivation and the close label both hide the form instead of closing it, so the
 * instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App;
using System.Drawing.Drawing2D;
using ZenvoNia.Models;
using ZenvoNia.API;
using System.Runtime.InteropServices;

namespace ZenvoNia.Forms
{
    using Configuration = ZenvoNia.Models.Configuration;

    [ComVisible(true)]
    public abstract class AbstractCommentThreadForm: InlineCefBrowser
    {
        private String _id;
        /// <summary>
        /// Anchor from ShowForm. Save sets Location to (x, y - Height), so the pointer tip at the
        /// form's bottom-left corner lands exactly here.
        /// </summary>
        protected int x;
        protected int y;
        private CommonGARLATORServiceClient _client;
        private Label _close;
        private String _bpmElement;

        protected AbstractCommentThreadForm()
            : base()
        {
            
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            this.Name = ControlNames.COMMENTS;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Paint += new PaintEventHandler(OnPaint);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(420, 82);
            ControlBox = false;
            // Makes this COM-visible form the page's scripting object, so script in the loaded
            // page can call its public members.
            browser.ObjectForScripting = this;
            HideScrollbars = true;
            BackColor = Color.FromArgb(245, 245, 245);
            browser.BackColor = this.BackColor;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Runs when another window is activated, so clicking outside the popup dismisses it.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            Configuration.Instance.Trace("OnDeactivate invoked in AbstractCommentThreadForm");
            base.OnDeactivate(e);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Hide();
        }

        public void ShowForm(IWin32Window parent, String url, int x, int y)
        {
            Configuration.Instance.Trace("ShowForm invoked for AbstractCommentThreadForm");
            this.x = x;
            this.y = y;
            SetUrl(url, false);
            Go();  
            Show();
        }

        public virtual void Save(String xml, String threadId)
        {
            // Pending messages are handled first so the browser's layout is current before its
            // display rectangle is measured.
            Application.DoEvents();

            System.Drawing.Rectangle r = browser.DisplayRectangle;

            // Adds 35 for the bottom padding set in AddMoreControls and 30 for the pointer drawn
            // in OnPaint. A 100 px display rectangle gives 165, and MaximumSize caps the result at
            // 300.
            Height = r.Height + 35 + 30;            
            Location = new Point(x, y - Height);
            Invalidate(true);
            Update();
        }

        protected override void AddMoreControls()
        {
            Panel p = new Panel();
            p.Height = 19;
            p.Margin = new Padding(0);
            p.BorderStyle = BorderStyle.None;
            p.Padding = new Padding(0);
            _close = new Label();

            Padding = new Padding(0, 0, 0, 35);
            _close.BackColor = Color.FromArgb(245, 245, 245);
            _close.Cursor = System.Windows.Forms.Cursors.Hand;
            _close.FlatStyle = FlatStyle.Flat;
            _close.Image = Resources3.Image06();
            _close.Location = new System.Drawing.Point(385, 0);
            _close.Margin = new System.Windows.Forms.Padding(0);
            _close.Name = ControlNames.CLOSE_COMMENTS;
            _close.Size = new System.Drawing.Size(35, 19);            
            _close.MouseLeave += LabelLeftHover;
            _close.Click += ClosingForm;
            _close.MouseHover += HoverCloseLabel;
            p.Controls.Add(_close);
            // The 19 px strip is docked at the top and the browser fills the rest. The close label
            // starts at x 385 and is 35 wide, so it ends at the 420 px form width.
            p.Dock = DockStyle.Top;
            this.Controls.Add(p);

            MaximumSize = new System.Drawing.Size(420, 300);
            
            browser.MinimumSize = new System.Drawing.Size(420, 54);
            browser.Size = new System.Drawing.Size(420, 54);
            browser.Dock = DockStyle.Fill;

            Update();
        }

        /**
         *  Shapes the form as a rounded rectangle with a pointer
         *  at its bottom left corner.
         */
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Configuration.Instance.Trace("OnPaint invoked for AbstractCommentThreadForm");
            // The body is a rounded rectangle with the default 15 px radius that stops 30 px above
            // the bottom. The triangle through (30, H-30), (0, H) and (60, H-30) adds the pointer,
            // so with Height 165 its tip is at (0, 165).
            GraphicsPath path = RoundedRectangle.Create(0, 0, Width, Height - 30);
            Point[] pointsArray = {
                                      new Point(30, Height - 30), 
                                      new Point(0, Height), 
                                      new Point(60, Height - 30)
                                  };

            path.AddPolygon(pointsArray);

            // The old region is disposed only after the new one is assigned, because the form
            // still uses it until then.
            Region oldRegion = Region;
            Region = new Region(path);
            path.Dispose();
            if (oldRegion != null) oldRegion.Dispose();

        }

        private void ControlPress(Object o, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void ClosingForm(Object o, EventArgs e)
        {
            Configuration.Instance.Trace("ClosingForm invoked for AbstractCommentThreadForm");
            FormBorderStyle = FormBorderStyle.None;
            Hide();
            Update();
        }

        /// <summary>
        /// Together with HoverCloseLabel this swaps the close image: Image07 while hovering and
        /// Image06 after the mouse leaves.
        /// </summary>
        private void LabelLeftHover(Object o, EventArgs e)
        {
            _close.Image = Resources3.Image06();
        }

        private void HoverCloseLabel(Object o, EventArgs e)
        {
            _close.Image = Resources3.Image07();
        }

        public CommonGARLATORServiceClient Client
        {
            get { return _client; }
            set { _client = value; }
        }

        public String Id
        {
            get { return _id; }
            set { _id = value; }

        }

        public String BpmElement
        {
            get { return _bpmElement; }
            set { _bpmElement = value; }
        }
    }
}
