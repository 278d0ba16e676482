using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Forms;

namespace EvsaNor.Upgrade
{
    public class NewStencils: IDisposable
    {
        private Document _document;
        private Dictionary<String, Master> _masters;        
               
        private void InitializeMasters(Document document)
        {
            _masters = null;            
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
