/*
 * Keeps one process-wide registry that records, for each open Visio Document, the repository id
 * and the path it was opened from. Initialize must run once with the application before Instance
 * is read; calling Initialize a second time, or reading Instance before it, throws.
 * OpenDocumentFromRepository fills both dictionaries together, the two getters read them, and
 * closeDocument removes the document from both.
 */
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvsaNor.Managers
{
    [ComVisible(true)]
    public class RepositoryManager
    {
        private Microsoft.Office.Interop.Visio.VisioApplication2 mVisioApplication;
        /// <summary>
        /// Stays null until Initialize runs; the Instance getter relies on that null check.
        /// </summary>
        private static RepositoryManager instance = null;

        private Dictionary<Document, string> mRepositoryIdTable = new Dictionary<Document, string>();
        private Dictionary<Document, string> mPathTable = new Dictionary<Document, string>();

        private RepositoryManager(Microsoft.Office.Interop.Visio.VisioApplication2 application)
        {
            mVisioApplication = application;
        }

        public static RepositoryManager Initialize(Microsoft.Office.Interop.Visio.VisioApplication2 application)
        {
            if (RepositoryManager.instance != null)
            {
                throw new Exception("Already initialized RepositoryManager");
            }
            RepositoryManager.instance = new RepositoryManager(application);
            return Instance;
        }

        public static RepositoryManager Instance
        {
            get
            {
                if (RepositoryManager.instance == null)
                {
                    throw new Exception("Uninitialized RepositoryManager");
                }
                return RepositoryManager.instance;
            }
        }

        private bool closeDocument(Document doc)
        {
            // Removing a document that was never registered does nothing; the method returns false
            // whether or not anything was removed.
            mRepositoryIdTable.Remove(doc);
            mPathTable.Remove(doc);
            return false;
        }

        public void OpenDocumentFromRepository(Document doc, String repositoryId, String path)
        {
            // The indexer overwrites any existing entry, so registering the same document again
            // replaces its id and path instead of throwing.
            mRepositoryIdTable[doc] = repositoryId;
            mPathTable[doc] = path;
        }

        /******
         * 
         * return the repository id which has opended the doc
         * 
         ******/
        public String GetRepositoryId(Document doc)
        {
            // Throws KeyNotFoundException for a document that was never registered or has already
            // been removed by closeDocument.
            return mRepositoryIdTable[doc];
        }

        /******
         * 
         * return the path of the doc
         * 
         ******/
        public String GetRepositoryPath(Document doc)
        {
            return mPathTable[doc];
        }

        public Microsoft.Office.Interop.Visio.VisioApplication2 Application
        {
            get
            {
                return mVisioApplication;
            }
            set
            {
                // Replaces the application held by the already-created instance without going
                // through Initialize.
                mVisioApplication = value;
            }

        }

    }
}
