/*
 * Keeps an in-memory list of all stored coversheets in step with the coversheet store and signals
 * each change through CoversheetsUpdated. Refresh reloads the whole list; DeleteCoversheet removes
 * one record from the store and then from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class CoversheetsViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as an empty handler so raising it needs no null check before subscribers attach.
        /// </summary>
        public EventHandler CoversheetsUpdated = (e, o) => { };
        private IStoredCoversheetService _storedCoversheetService;
        private List<StoredCoversheet> _coversheets = new List<StoredCoversheet>(); 

        public CoversheetsViewModel(IStoredCoversheetService storedCoversheetService)
        {
            _storedCoversheetService = storedCoversheetService;
        }

        public List<StoredCoversheet> Coversheets
        {
            get
            {
                return _coversheets;
            }
        }

        public void Refresh()
        {
            // The same list instance is cleared and refilled, so holders of Coversheets see the
            // new contents.
            _coversheets.Clear();

            _coversheets.AddRange(_storedCoversheetService.GetAllStoredCoversheets());

            CoversheetsUpdated(this, EventArgs.Empty);
        }

        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            CoversheetsUpdated = null;
            
            if (_coversheets != null)
            {
                _coversheets.Clear();
                _coversheets = null;
            }

            _storedCoversheetService = null;
        }

        public void DeleteCoversheet(int coversheetId)
        {
            _storedCoversheetService.DeleteCoversheetById(coversheetId);

            // The event fires only when the deleted id was in the loaded list.
            var coversheet = _coversheets.SingleOrDefault(x => x.Id == coversheetId);

            if (coversheet != null)
            {
                _coversheets.Remove(coversheet);
                CoversheetsUpdated(this, EventArgs.Empty);
            }
        }
    }
}
