/*
 * Builds a vertical list of patient field rows from EditingPatientFieldModel items inside the
 * LinearLayout inflated by OnCreateView, so OnCreateView must run before LoadFields. The Mode set
 * by the caller decides each row's form. Read-only rows show a label with text, a disabled
 * checkbox or a date. Other rows hold an EditText, a checkbox, a date picker button or a spinner.
 * Editable controls are wired both ways: user edits write field.Value, and the field's
 * PropertyChanged event pushes new values back into the control. GetString, GetBoolean and
 * GetDateTime read each value and use DefaultValue only in Insert mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Models;
using Android.App;
using MelvaNor.Android;
using Android.Util;
using Android.Content;

namespace MelvaNor.Android.Fragments
{
	public class BasePatientFieldsFragment : global::Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Count of leading children of RootLinearLayout that LoadFields keeps when it clears
		/// earlier rows; it must not exceed the child count at that time.
		/// </summary>
		private int _skipSections;
		/// <summary>
		/// Starts as Insert, the enum's first member, until Mode is set; both row building and the
		/// value helpers read it, so set it before LoadFields.
		/// </summary>
		private PatientFieldMode _mode;

		public LinearLayout RootLinearLayout;

		/// <summary>
		/// Kept from OnCreateView so BuildFieldSection can inflate row layouts later.
		/// </summary>
		private LayoutInflater _layoutInflater;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_layoutInflater = inflater;
			var view = inflater.Inflate(Resource.Layout.BasePatientFieldsLayout, container, false);
			RootLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.basePatientFieldsLinearLayout);
			return view;
		}

		/// <summary>
		/// Disposes the wrappers of the inflater and root layout, so LoadFields must not run after
		/// this.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			_layoutInflater.Dispose();
			RootLinearLayout.Dispose();
		}

        public int SkipSections
        {
            get { return _skipSections; }
            set { _skipSections = value; }
        }

        public PatientFieldMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
		
		public enum PatientFieldMode
		{
			Insert,
			Update,
			ReadOnly
		}

		public void LoadFields (List<EditingPatientFieldModel> patientFields)
		{
			// Removes rows from a previous call but keeps the first SkipSections children; e.g.
			// with 5 children and SkipSections 2, RemoveViews(2, 3) drops the last three.
			if (RootLinearLayout.ChildCount > 0) 
			{
				RootLinearLayout.RemoveViews (_skipSections, RootLinearLayout.ChildCount - _skipSections);
			}
				
			// 16dp converted to pixels for the screen density, e.g. 32 px at density 2.0. Editable
			// modes pad 8dp at the sides and 16dp at top and bottom, while read-only pads 8dp all
			// round.
			var horizontalPadding = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 16, this.Resources.DisplayMetrics);

		    if (Mode != PatientFieldMode.ReadOnly)
		    {
		        RootLinearLayout.SetPadding(horizontalPadding/2, horizontalPadding, horizontalPadding/2,
		            horizontalPadding);
		    }
		    else
		    {
                RootLinearLayout.SetPadding(horizontalPadding / 2, horizontalPadding / 2, horizontalPadding / 2,
                    horizontalPadding / 2);    
		    }
		    

			// Rows are appended in list order after the kept children.
			foreach (var field in patientFields)
			{
				try
				{
				    var fieldSection = BuildFieldSection(field);
					RootLinearLayout.AddView(fieldSection);
				} 
				catch (NotSupportedException){
					//The field type is not supported - we can just ignore this field
				}
			}

			RootLinearLayout.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Returns one row for the field. ReadOnly mode yields a label row with a display-only
		/// view, and any other mode yields an input row with a control bound to field.Value.
		/// Unhandled data types throw NotSupportedException, so no row is returned.
		/// </summary>
		private View BuildFieldSection(EditingPatientFieldModel field)
	    {
	        if (_mode == PatientFieldMode.ReadOnly)
	        {
	            var linearLayout = (LinearLayout) _layoutInflater.Inflate(
	                Resource.Layout.BasePatientFieldsLabelLayout, null, false);

	            // Read-only rows are spaced by an 8dp top margin, input rows by an 8dp bottom
	            // margin.
	            linearLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
	                ViewGroup.LayoutParams.WrapContent)
	            {
	                TopMargin = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, this.Resources.DisplayMetrics)
	            };

	            linearLayout.FindViewById<TextView>(Resource.Id.basePatientFieldsLabelTextView).Text = field.DisplayName;

	            switch (field.DataType)
	            {
	                case PatientFieldDateTypeEnumDTO.String:
	                    // Zero width with weight 1 lets the value fill the space left beside the
	                    // label, right-aligned.
	                    var textView = new TextView(this.Activity)
	                    {
	                        Gravity = GravityFlags.Right,
	                        Text = GetString(field, true),
	                        LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent)
	                        {
	                            Weight = 1,
	                            Gravity = GravityFlags.CenterVertical
	                        },
	                        InputType = InputTypes.TextFlagCapSentences
	                    };

	                    linearLayout.AddView(textView);

	                    break;
	                case PatientFieldDateTypeEnumDTO.Boolean:
	                    var checkBox = new CheckBox(this.Activity)
	                    {
	                        Checked = GetBoolean(field, true),
	                        Enabled = false,
	                        LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent)
	                        {
	                            Weight = 1,
	                            Gravity = GravityFlags.CenterVertical
	                        }
	                    };

	                    linearLayout.AddView(checkBox);
	                    break;
	                // DateTime is shown the same way as Date, using the short date string.
	                case PatientFieldDateTypeEnumDTO.DateTime:
	                case PatientFieldDateTypeEnumDTO.Date:
	                    // In read-only mode DefaultValue is ignored, but GetDateTime still stores
	                    // the current time into a null StudyDate, so displaying that row writes
	                    // the model.
	                    var dateTimeValue = GetDateTime(field, false);

	                    var dateTextView = new TextView(this.Activity)
	                    {
	                        Gravity = GravityFlags.Right,
	                        Text = dateTimeValue.HasValue ? dateTimeValue.Value.ToShortDateString() : "",
	                        LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent)
	                        {
	                            Weight = 1,
	                            Gravity = GravityFlags.CenterVertical,

	                        }
	                    };

	                    linearLayout.AddView(dateTextView);
	                    break;
	                case PatientFieldDateTypeEnumDTO.Option:
	                    // Shows the stored option key as it is, not the display text held in
	                    // Options.
	                    var valueStr = GetString(field, true);
	                    var optionTextView = new TextView(this.Activity)
	                    {
	                        Gravity = GravityFlags.Right,
	                        Text = valueStr,
	                        LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent)
	                        {
	                            Weight = 1,
	                            Gravity = GravityFlags.CenterVertical
	                        }
	                    };

	                    linearLayout.AddView(optionTextView);
	                    break;
	                default:
	                    throw new NotSupportedException("Unsupported data type");
	            }

	            return linearLayout;
	        }

	        var view = (LinearLayout)_layoutInflater.Inflate(Resource.Layout.BasePatientFieldsInputLayout, null, false);

	        view.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
	            ViewGroup.LayoutParams.WrapContent)
	        {
	            BottomMargin = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, this.Resources.DisplayMetrics)
	        };

            view.FindViewById<TextView>(Resource.Id.basePatientFieldsLabelTextView).Text = field.DisplayName;

	        // 48dp in pixels, the height used for the date button and the spinner.
	        var fieldHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 48, this.Resources.DisplayMetrics);

	        switch (field.DataType)
	        {
	            case PatientFieldDateTypeEnumDTO.String:
	                var editText = new EditText(this.Activity)
	                {
	                    Text = GetString(field, true),
                        LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
	                    InputType = InputTypes.TextFlagCapSentences
	                };
	                editText.SetSingleLine(true);
	                // Each keystroke copies the text into field.Value. The next line also stores
	                // the initial text at once, so a default shown in Insert mode reaches the
	                // model without any edit.
	                editText.TextChanged += (sender, e) => { field.Value = editText.Text; };
	                field.Value = editText.Text;
	                // Model changes flow back into the box; comparing first skips the write when
	                // the change came from this box, so TextChanged does not fire again.
	                field.PropertyChanged += (sender, eventArgs) =>
                    {
                        var value = GetString(field, false);

                        if (editText.Text != value)
                        {
                            editText.Text = value;
                        }
                    };

	                view.AddView(editText);

	                break;
	            case PatientFieldDateTypeEnumDTO.Boolean:
	                var checkBox = new CheckBox(this.Activity)
	                {
	                    Checked = GetBoolean(field, true),
	                    DuplicateParentStateEnabled = true,
                        LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
	                    {
                            Gravity = GravityFlags.CenterVertical
                        }
	                };
	                // Clicking the box writes Checked into field.Value, and the initial state,
	                // including an Insert-mode default, is stored straight away.
	                checkBox.Click += (sender, e) => { field.Value = checkBox.Checked; };
	                field.Value = checkBox.Checked;
	                field.PropertyChanged += (sender, eventArgs) =>
	                {
	                    var value = GetBoolean(field, false);

	                    if (checkBox.Checked != value)
	                    {
	                        checkBox.Checked = value;
	                    }
	                };

	                // A weight-1 spacer pushes the checkbox to the row's far end.
	                var gap = new View(this.Activity)
	                {
	                    LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent)
	                    {
	                        Weight = 1
	                    }
	                };

	                view.AddView(gap);

	                // A tap anywhere on the row toggles the box and stores the new state.
	                view.Click += (sender, e) =>
	                {
                        checkBox.Toggle();
                        field.Value = checkBox.Checked;
	                };

	                view.AddView(checkBox);

	                break;
	            case PatientFieldDateTypeEnumDTO.DateTime:
	            case PatientFieldDateTypeEnumDTO.Date:
	                // Insert mode may show a parsed DefaultValue; a null StudyDate without a
	                // default is set to the current time by GetDateTime.
	                var dateTimeValue = GetDateTime(field, true);

	                var textView = (TextView)_layoutInflater.Inflate(Resource.Layout.BasePatientFieldsButtonLayout, view, false);

	                textView.Text = dateTimeValue.HasValue ? dateTimeValue.Value.ToShortDateString() : "";
	                textView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, fieldHeight)
	                {
	                    Gravity = GravityFlags.CenterVertical
	                };

	                // The button text follows every model change, including dates picked below.
	                field.PropertyChanged += (sender, eventArgs) =>
	                {
	                    var date = GetDateTime(field, false);

	                    textView.Text = date.HasValue ? date.Value.ToShortDateString() : "";
	                };

	                textView.Click += (sender, args) =>
	                {
	                    // Opens on the field's date or today. DatePickerDialog counts months from
	                    // 0, so a March date is passed as month 2.
	                    var initialDate = GetDateTime(field, true) ?? DateTime.Now;

	                    var datePickerDialog = new DatePickerDialog(this.Activity, (o, eventArgs) =>
	                    {
	                        // Only the model is written; the PropertyChanged handler above then
	                        // updates the button text.
	                        field.Value = eventArgs.Date;
	                    }, initialDate.Year, initialDate.Month - 1, initialDate.Day);

	                    datePickerDialog.Show();
	                };

	                view.AddView(textView);

	                break;
	            case PatientFieldDateTypeEnumDTO.Option:
	                // Index 0 is the placeholder entry, so the option at key position i sits at
	                // spinner index i + 1; e.g. a value matching the second key selects index 2.
	                // An empty or unmatched value keeps the placeholder.
	                var indexSelected = 0;
	                var valueStr = GetString(field, true);

	                if (field.Options.Count > 0 && !string.IsNullOrEmpty(valueStr) && field.Options.ContainsKey(valueStr))
	                {
	                    indexSelected = field.Options.Keys.ToList().IndexOf(valueStr);

	                    if (indexSelected >= 0)
	                    {
	                        indexSelected++;
	                    }

	                    if (indexSelected == -1)
	                    {
	                        indexSelected = 0;
	                    }
	                }

                    var spinner = (Spinner)_layoutInflater.Inflate(Resource.Layout.BasePatientFieldsSpinnerLayout, view, false);
                    spinner.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, fieldHeight)
                    {
                        Gravity = GravityFlags.CenterVertical
                    };
                  
	                // One slot more than the options, for the placeholder text read from
	                // resources.
	                var values = new string[field.Options.Count + 1];

	                values[0] = GetString(Resource.String.PleaseSelectKey);

	                var k = 1;
	                // Entry k here must match Keys.ToList()[k - 1] in the ItemSelected handler, so
	                // both rely on the same order of Options.
	                foreach (var option in field.Options)
	                {
	                    values[k] = option.Value;
	                    k++;
	                }

	                var spinnerAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem,
	                    values);
	                spinnerAdapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
	                spinner.Adapter = spinnerAdapter;

	                spinner.ItemSelected += (sender, args) =>
	                {
	                    // Choosing the placeholder stores an empty string rather than null.
	                    if (args.Position == 0)
	                    {
	                        field.Value = "";
	                        return;
	                    }
	                    
	                    var optionKey = field.Options.Keys.ToList()[args.Position - 1];

	                    field.Value = optionKey;
	                };
	                spinner.SetSelection(indexSelected);

	                view.AddView(spinner);

	                break;
	            default:
	                throw new NotSupportedException("Unsupported data type");
	        }

	        return view;
	    }

        /// <summary>
        /// Returns Value as text. When Value is null it returns DefaultValue as text if allowed,
        /// else null. Defaults apply only in Insert mode, whatever useDefault says.
        /// </summary>
        private string GetString(EditingPatientFieldModel model, bool useDefault)
        {
            if (_mode != PatientFieldMode.Insert)
            {
                useDefault = false;
            }

            if (model.Value == null)
            {
                return useDefault && model.DefaultValue != null ? model.DefaultValue.ToString() : null;
            }

            return model.Value.ToString();
        }

        /// <summary>
        /// Parses Value, or in Insert mode a DefaultValue, with Boolean.TryParse. Text other than
        /// true or false in any letter case gives false, as does a null value with no default.
        /// </summary>
        private bool GetBoolean(EditingPatientFieldModel model, bool useDefault)
        {
            if (_mode != PatientFieldMode.Insert)
            {
                useDefault = false;
            }

            if (model.Value == null)
            {
                if (useDefault && model.DefaultValue != null)
                {
                    bool defaultValue;
                    Boolean.TryParse(model.DefaultValue.ToString(), out defaultValue);

                    return defaultValue;
                }

                return false;
            }

            bool value;
            Boolean.TryParse(model.Value.ToString(), out value);
            return value;
        }

	    /// <summary>
	    /// Parses Value, or in Insert mode a DefaultValue, with DateTime.TryParse in the current
	    /// culture, and returns null when parsing fails. A null StudyDate with no default gets
	    /// DateTime.Now stored into the model as a side effect, so even reading it writes a value.
	    /// </summary>
	    private DateTime? GetDateTime(EditingPatientFieldModel model, bool useDefault)
        {
            if (_mode != PatientFieldMode.Insert)
            {
                useDefault = false;
            }

            if (model.Value == null)
            {
                if (useDefault && model.DefaultValue != null)
                {
                    DateTime defaultValue;
                    if (DateTime.TryParse(model.DefaultValue.ToString(), out defaultValue))
                    {
                        return defaultValue;
                    }

                    return null;
                }
                if (model.Name == "StudyDate")
                {
                    model.Value = DateTime.Now;
                    return DateTime.Now;
                }

                return null;
            }

            DateTime value;
            if (DateTime.TryParse(model.Value.ToString(), out value))
            {
                return value;
            }

            return null;
        }
	}

	
}
