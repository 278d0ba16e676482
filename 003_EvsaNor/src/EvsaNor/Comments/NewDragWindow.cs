/*
 * Shows a borderless, topmost, 60% opaque window sized exactly to a bitmap, to be used as a drag
 * image. The constructor sets up the form and stores the parent handle. It then adds the layered
 * and click-through extended styles through user32, so mouse input passes to the windows beneath
 * it. Disabled switches the background between the two bitmaps, and any focus the window gets is
 * handed straight back to the parent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EvsaNor.API;

namespace EvsaNor.Comments
{
	/// <summary>
	/// This window shows the drag icon like standard windows
	/// </summary>
	public class NewDragWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Index that GetWindowLong and SetWindowLong use to read or write the extended window
		/// style.
		/// </summary>
		private const int GWL_EXSTYLE       = -20;
		private const int WS_EX_LAYERED     = 0x00080000;
		private const int WS_EX_TRANSPARENT = 0x00000020;

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
		[DllImport("user32.dll",EntryPoint = "GetWindowLong",SetLastError=true)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
		[DllImport("user32.dll",EntryPoint = "SetFocus")]
		private static extern IntPtr SetFocus(IntPtr hWnd);
		
		/// <summary>
		/// Window that should keep keyboard focus; OnGotFocus gives focus back to it.
		/// </summary>
		IntPtr parentHWND;

		/// <summary>
		/// Gets or sets enabled bitmap
		/// </summary>
		public Bitmap Icon
		{
			get
			{
				return iconBitmap;
			}
			// Pins the form's minimum and maximum size to the bitmap so the window can't be
			// resized away from it; a null bitmap throws here.
			set
			{
				iconBitmap = value;
				this.MaximumSize = iconBitmap.Size;
				this.MinimumSize = iconBitmap.Size;
			}
		}

		Bitmap iconBitmap;

		/// <summary>
		/// Gets or Sets Disabled bitmap
		/// </summary>
		public Bitmap DisabledIcon
		{
			get
			{
				return disabledIconBitmap;
			}
			set
			{
				disabledIconBitmap = value;
			}
		}

		Bitmap disabledIconBitmap;

		/// <summary>
		/// Starts true to match the constructor, which shows DisabledIcon first; Disabled only
		/// swaps the image when the value actually changes.
		/// </summary>
		bool disabled=true;

		/// <summary>
		/// Creates a new NewDragWindow
		/// </summary>
		/// <param name="parent">Parent window</param>
        /// <param name="icon">Bitmap Icon</param>
        /// <param name="disabledIcon">Bitmap disabledICon</param>
        public NewDragWindow(IntPtr parent,Bitmap icon, Bitmap disabledIcon)
		{
			Icon = icon;
			DisabledIcon = disabledIcon;
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.White;
            this.BackgroundImage = (System.Drawing.Image)DisabledIcon;
            this.ClientSize = icon.Size;
			this.ControlBox = false;
			this.Enabled = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MaximumSize = icon.Size;
			this.MinimizeBox = false;
			this.MinimumSize = icon.Size;
			this.Name = "NewDragWindow";
			this.Opacity = 0.6;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			// White pixels, both the back colour and any white in the bitmap, are not drawn at
			// all.
			this.TransparencyKey = Color.White;
			this.ResumeLayout(false);
			
			parentHWND = parent;
		
			// Reading Handle here creates the window handle if needed, and the new bits are ORed
			// onto the existing extended style.
			setStyle();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Returns focus to the parent at once, so the drag window never keeps keyboard focus.
			SetFocus(parentHWND);
		}

		// sets layered, click-through style
		public void setStyle()
		{
			int wndStyle = GetWindowLong(this.Handle,GWL_EXSTYLE);
			SetWindowLong(this.Handle,GWL_EXSTYLE,wndStyle | WS_EX_LAYERED | WS_EX_TRANSPARENT);
		}

		/// <summary>
		/// Gets or Sets disabled or enabled
		/// </summary>
		public bool Disabled
		{
			get
			{
				return disabled;
			}
			set
			{
				if (disabled != value)
				{
					disabled = value;
					this.BackgroundImage =value?DisabledIcon:Icon; 
				}
			}
		}

		#region Designer Variables
		private System.ComponentModel.IContainer components;
		#endregion
	
		/// <summary>
		/// Overriden to release resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
