/*
 * Asks the Windows shell for the icon or the type name that belongs to a file's extension. Both
 * public methods keep only the extension and put a fixed prefix in front of it. With
 * SHGFI_USEFILEATTRIBUTES the shell answers from the extension and FILE_ATTRIBUTE_NORMAL alone, so
 * the file need not exist. Each call fills a fresh SHFILEINFO, and the method reads the result
 * from that struct rather than from SHGetFileInfo's return value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using App.Text;

namespace ZenvoNia.Utils
{
    public static class FileDescriptionAPI
    {
        public static Icon GetFileIcon(string fileName, bool largeIcon)
        {
            string ext = Path.GetExtension(fileName);
            // Only the extension matters, so "C:\\a\\report.docx" and "x.docx" give the same
            // answer.
            fileName = StringDecoder.DecodedString1208() + ext;

            SHFILEINFO shfi = new SHFILEINFO();
            if (largeIcon)
            {
                // SHGFI_LARGEICON is 0, so this call differs from the small-icon call only by the
                // absence of SHGFI_SMALLICON.
                SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shfi, (uint)Marshal.SizeOf(shfi),
                                                    SHGFI_ICON | SHGFI_LARGEICON | SHGFI_USEFILEATTRIBUTES);
            }
            else
            {
                SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shfi, (uint)Marshal.SizeOf(shfi),
                                                    SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);
            }
            try
            {
                // When the shell found no icon, hIcon stays zero and Icon.FromHandle throws, so
                // the caller gets null.
                using (Icon icon = Icon.FromHandle(shfi.hIcon))
                {
                    return (Icon)icon.Clone();
                }
            }
            catch
            {
                return null;
            }
            finally
            {
                if (shfi.hIcon != IntPtr.Zero)
                    DestroyIcon(shfi.hIcon);
            }
        }

        public static string GetFileTypeDescription(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            fileName = StringDecoder.DecodedString1208() + ext;

            SHFILEINFO shfi = new SHFILEINFO();
            // Requests only the type name, so hIcon is not filled here.
            SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shfi, (uint)Marshal.SizeOf(shfi),
                                                SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);
            try
            {
                return shfi.szTypeName;
            }
            catch
            {
                return null;
            }
        }

        #region From Shellapi.h

        /// <summary>
        /// Flag values follow the shell's documented values; large icon is the default, so its flag
        /// is zero.
        /// </summary>
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        private const uint SHGFI_ICON = 0x000000100;     // get icon
        private const uint SHGFI_TYPENAME = 0x000000400;     // get type name
        private const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        private const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed dwFileAttribute

        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        #endregion
    }




}
