/*
 * Tracks the repository id and path of each open Visio drawing that was loaded from a repository,
 * in one shared instance. Initialize must be called once with the Visio application before
 * Instance is read. A second Initialize call throws, and so does reading Instance before it.
 * OpenDocumentFromRepository fills all three maps: two keyed by the Document object and one keyed
 * by the drawing's full name.
 */
using EvsaNor.Models;
using EvsaNor.Utils;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvsaNor.Managers
{
    public class RepositoryManager
    {
        Microsoft.Office.Interop.Visio.Application application;
        /// <summary>
        /// Single shared instance, assigned only by Initialize.
        /// </summary>
        static RepositoryManager instance;
        /// <summary>
        /// The id and path maps gain and lose entries together, since the open and clean methods
        /// always write or remove both.
        /// </summary>
        Dictionary<Document, string> repositoryIds = new Dictionary<Document, string>();
        Dictionary<Document, string> repositoryPaths = new Dictionary<Document, string>();
        Dictionary<string, string> modelDescriptors = new Dictionary<string, string>();

        private RepositoryManager(Microsoft.Office.Interop.Visio.Application application)
        {
            this.application = application;
        }

        public static RepositoryManager Initialize(Microsoft.Office.Interop.Visio.Application application)
        {
            if (instance != null)
            {
                throw new Exception(Properties.strings.RepositoryManagerAlreadyInitialized);
            }

            instance = new RepositoryManager(application);

            return Instance;
        }

        public static RepositoryManager Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception(Properties.strings.RepositoryManagerNotInitialized);
                }
                return instance;
            }
        }

        /// <summary>
        /// Removes the id and path entries for the drawing but leaves its ModelDescriptors entry
        /// keyed by full name. Removing a missing key does nothing, and the result is always false.
        /// </summary>
        private bool CleanRepositoryStateForDocument(Document doc)
        {
            repositoryIds.Remove(doc);
            repositoryPaths.Remove(doc);
            return false;
        }

        /// <summary>
        /// Indexer assignment overwrites any earlier entries, so reopening the same drawing
        /// replaces its stored id and path instead of throwing on a duplicate key.
        /// </summary>
        public void OpenDocumentFromRepository(Document doc, string repositoryId, string path)
        {
            repositoryIds[doc] = repositoryId;
            repositoryPaths[doc] = path;
            modelDescriptors[doc.FullName] = path;
        }

        /// <summary>
        /// The repository path of each model opened from a repository, by the full name of its drawing.
        /// </summary>
        public Dictionary<string, string> ModelDescriptors
        {
            get
            {
                return modelDescriptors;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a drawing never passed to OpenDocumentFromRepository, or
        /// one whose entries were already removed; GetRepositoryPath behaves the same.
        /// </summary>
        public string GetRepositoryId(Document doc)
        {
            return repositoryIds[doc];
        }

        public string GetRepositoryPath(Document doc)
        {
            return repositoryPaths[doc];
        }

        public Microsoft.Office.Interop.Visio.Application Application
        {
            get
            {
                return application;
            }
            set
            {
                application = value;
            }
        }
    }
}
