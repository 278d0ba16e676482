/*
 * Owns an opened stencil document and a master cache; Dispose closes the document, nulls it so a
 * second Dispose does nothing, and drops the cache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade
{
	[ComVisible(true)]
	public class NewStencils : IDisposable
	{
		private Document _vsoNewStencilsDocument;
		private Dictionary<string, Master> _masters;

		private void SelectAllShapes(Document newStencilsDocument)
		{
			_masters = null;
		}

		public void Dispose()
		{
			if (_vsoNewStencilsDocument != null)
			{
				_vsoNewStencilsDocument.Close();
				_vsoNewStencilsDocument = null;
			}

			_masters = null;
		}

	}
}
