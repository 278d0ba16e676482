/*
 * Asks the Windows shell for the icon and type name registered for a file's extension, without the
 * file needing to exist. Both methods swap the name for a fixed path carrying only the extension
 * and pass SHGFI_USEFILEATTRIBUTES, so the shell answers from its file-type registration rather
 * than reading the disk.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ZenvoNia.Utils
{
    [ComVisible(true)]
    public static class FileDescriptionAPI
    {
        private const uint SHGFI_ICON = 0x000000100; // get icon 
        private const uint SHGFI_TYPENAME = 0x000000400; // Get TypeName
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010; // use passed dwFileAttribute
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        private const uint SHGFI_SMALLICON = 0x000000001; // get small icon
        /// <summary>
        /// Zero, so the large size is what the shell uses when no size flag is set.
        /// </summary>
        private const uint SHGFI_LARGEICON = 0x000000000; // get large icon

        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi,
            uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public static System.Drawing.Icon GetFileIcon(string fileName, bool largeIcon)
        {
            string extension = Path.GetExtension(fileName);
            fileName = "c:\\xx" + extension;
            SHFILEINFO shInfo = new SHFILEINFO();
            if (largeIcon)
            {
                SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shInfo, (uint) Marshal.SizeOf(shInfo),
                    SHGFI_ICON | SHGFI_LARGEICON | SHGFI_USEFILEATTRIBUTES);
            }
            else
            {
                SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shInfo, (uint) Marshal.SizeOf(shInfo),
                    SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);
            }
            try
            {
                // If the shell returned no icon, hIcon is zero and Icon.FromHandle throws, which
                // the catch turns into null.
                using (System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(shInfo.hIcon))
                {
                    // The clone owns its own handle, so it stays valid after the shell's handle is
                    // destroyed below; the caller must dispose it.
                    return (System.Drawing.Icon) icon.Clone();
                }
            }
            catch 
            {
                return null;
            }
            finally
            {
                // The icon handle from the shell is destroyed on every path, including when null
                // is returned, because only the clone is handed out.
                if (shInfo.hIcon != IntPtr.Zero)
                    DestroyIcon(shInfo.hIcon);
            }
        }

        public static string GetFileTypeDescription(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            fileName = "c:\\xx" + extension;
            SHFILEINFO shInfo = new SHFILEINFO();
            
            SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shInfo, (uint) Marshal.SizeOf(shInfo),
                SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);
            try
            {
                // Returns the name the shell wrote into the structure for that extension.
                return shInfo.szTypeName;
            }
            catch 
            {
                return null;
            }
        }

    }
}
