/*
 * Gives one set of getters over a DotNetZip ZipFile, ZipOutputStream or ZipInputStream, whichever
 * the constructor was given. Each getter checks the wrapped object in the same order, zip file,
 * then input stream, then output stream, and reads the matching property. Input streams lack
 * several settings, so some getters throw NotSupportedException for them and others return null or
 * a default. Most getters only read values, while SetParallelDeflateStream writes to the zip file
 * or output stream.
 */
using System;
using System.IO;
using System.Text;
using Ionic.Zlib;

namespace ActiveXHosts
{
    internal class ZipArchiveAdapter
    {
        private Ionic.Zip.ZipFile _zf;
        private Ionic.Zip.ZipOutputStream _z64opsOutput;
        private Ionic.Zip.ZipInputStream _z64ipsInput;

        /// <summary>
        /// Each cast yields null unless the object is that type, so at most one field is set.
        /// </summary>
        public ZipArchiveAdapter(object entry)
        {
            _zf           = entry as Ionic.Zip.ZipFile;
            _z64opsOutput = entry as Ionic.Zip.ZipOutputStream;
            _z64ipsInput  = entry as Ionic.Zip.ZipInputStream;
        }

        public Ionic.Zip.ZipFile GetZipFile()
        {
            return _zf;
        }

        public Ionic.Zip.ZipOutputStream GetZipOutputStream()
        {
            return _z64opsOutput;
        }

        public String GetArchiveName()
        {
            if (_zf != null)
                return _zf.Name;

            // Input streams have no archive name here, so the call is refused.
            if (_z64ipsInput != null)
                throw new NotSupportedException();

            return _z64opsOutput.Name;
        }

        public String GetTempFolder()
        {
            // Every wrapped type has ArchiveNameForEvent, so this getter never refuses.
            if (_zf != null)
                return _zf.ArchiveNameForEvent;

            if (_z64ipsInput != null)
                return _z64ipsInput.ArchiveNameForEvent;

            return _z64opsOutput.ArchiveNameForEvent;
        }

        public Ionic.Zip.Zip64Option GetZip64Option()
        {
            if (_zf != null)
                return _zf._zip64;

            if (_z64ipsInput != null)
                throw new NotSupportedException();

            return _z64opsOutput._zip64;
        }

        public int GetBufferSize()
        {
            if (_zf != null)
                return _zf.BufferSize;

            if (_z64ipsInput != null)
                throw new NotSupportedException();

            // An output stream reports a buffer size of 0.
            return 0;
        }

        public Ionic.Zlib.ParallelDeflateOutputStream GetParallelDeflateStream()
        {
            if (_zf != null)
                return _zf._pDeflater;

            // Input streams do not compress, so there is no parallel deflater.
            if (_z64ipsInput != null)
                return null;

            return _z64opsOutput._pDeflater;
        }

        /// <summary>
        /// Does nothing when an input stream is wrapped.
        /// </summary>
        public void SetParallelDeflateStream(Ionic.Zlib.ParallelDeflateOutputStream value)
        {
            if (_zf != null)
                _zf._pDeflater = value;

            else if (_z64opsOutput != null)
                _z64opsOutput._pDeflater = value;
        }

        public Int64 GetParallelDeflateThreshold()
        {
            if (_zf != null)
                return _zf.ParallelDeflateThreshold;

            return _z64opsOutput.ParallelDeflateThreshold;
        }

        public int GetParallelDeflateMaxBufferPairs()
        {
            if (_zf != null)
                return _zf.ParallelDeflateMaxBufferPairs;

            return _z64opsOutput.ParallelDeflateMaxBufferPairs;
        }

        public Int32 GetCodecBufferSize()
        {
            if (_zf != null)
                return _zf.CodecBufferSize;

            if (_z64ipsInput != null)
                return _z64ipsInput.CodecBufferSize;

            return _z64opsOutput.CodecBufferSize;
        }

        public CompressionStrategy GetStrategy()
        {
            if (_zf != null)
                return _zf.Strategy;

            return _z64opsOutput.Strategy;
        }

        public Ionic.Zip.Zip64Option GetZip64SavingOption()
        {
            // The zip file and output stream name the same setting differently: UseZip64WhenSaving
            // versus EnableZip64.
            if (_zf != null)
                return _zf.UseZip64WhenSaving;

            return _z64opsOutput.EnableZip64;
        }

        public System.Text.Encoding GetAlternateEncoding()
        {
            if (_zf != null)
                return _zf.AlternateEncoding;

            if (_z64opsOutput != null)
                return _z64opsOutput.AlternateEncoding;

            return null;
        }

        public System.Text.Encoding GetDefaultEncoding()
        {
            // Returns the library's static default for the wrapped type, not a per-archive
            // setting.
            if (_zf != null)
                return Ionic.Zip.ZipFile.DefaultEncoding;

            if (_z64opsOutput != null)
                return Ionic.Zip.ZipOutputStream.DefaultEncoding;

            return null;
        }

        public Ionic.Zip.ZipOption GetAlternateEncodingUsage()
        {
            if (_zf != null)
                return _zf.AlternateEncodingUsage;

            if (_z64opsOutput != null)
                return _z64opsOutput.AlternateEncodingUsage;

            // Input streams report ZipOption.Default.
            return Ionic.Zip.ZipOption.Default;
        }

        public System.IO.Stream GetStream()
        {
            // The zip file and input stream expose ReadStream; an output stream is not checked
            // here.
            if (_zf != null)
                return _zf.ReadStream;

            return _z64ipsInput.ReadStream;
        }
    }


}
