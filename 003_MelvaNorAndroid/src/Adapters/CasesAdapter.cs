/*
 * Binds an ObservableCollection of CaseDTO items to list rows. A row layout is inflated only when
 * the list offers no recycled view, and its two text views are cached in a holder stored as a view
 * tag. Each row shows the case's ToString text and its StudyDateSorted as a short date.
 */
using System.Collections.ObjectModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using QuasaNor.Api.Domain;

namespace MelvaNor.Android.Adapters
{
    public class CasesAdapter : BaseAdapter
    {
        private readonly LayoutInflater _layoutInflater;
        /// <summary>
        /// Held by reference: Count and GetView index straight into this collection, so each
        /// position asked for must lie within its current bounds.
        /// </summary>
        private readonly ObservableCollection<CaseDTO> _cases;
        
        public CasesAdapter(Context context, ObservableCollection<CaseDTO> cases)
        {
            _layoutInflater = LayoutInflater.FromContext(context);
            _cases = cases;
        }

        public override int Count => _cases.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;

            // A null convertView means no row can be reused, so the layout is inflated and both
            // text views are looked up once; a recycled row takes its holder back from
            // ViewHolderKey instead.
            if (convertView == null)
            {
                convertView = _layoutInflater.Inflate(Resource.Layout.CasesListRowLayout, null);

                viewHolder = new ViewHolder
                {
                    CaseNameTextView = convertView.FindViewById<TextView>(Resource.Id.casesListRowCaseNameTextView),
                    CaseDateTextView = convertView.FindViewById<TextView>(Resource.Id.casesListRowCaseDateTextView)
                };

                convertView.SetTag(Resource.Id.ViewHolderKey, viewHolder);
            }
            else
            {
                viewHolder = (ViewHolder) convertView.GetTag(Resource.Id.ViewHolderKey);
            }

            viewHolder.CaseNameTextView.Text = _cases[position].ToString();
            var dateTime = _cases[position].StudyDateSorted;
            // A null StudyDateSorted writes an empty string, so a recycled row never keeps the
            // previous case's date.
            viewHolder.CaseDateTextView.Text = dateTime.HasValue ? dateTime.Value.ToShortDateString() : "";

            return convertView;
        }

        /// <summary>
        /// Every position yields null here.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            // The row position is its id, so ids shift if the collection is reordered.
            return position;
        }

        /// <summary>
        /// Derives from Java.Lang.Object because SetTag stores only Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView CaseNameTextView;
            public TextView CaseDateTextView;
        }
    }
}
