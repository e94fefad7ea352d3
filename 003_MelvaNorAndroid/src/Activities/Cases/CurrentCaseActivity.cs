/*
 * Waits for the server to report an active case and then opens it. Refresh asks the core client
 * for the current case; when one arrives, LoadFor stops the timer, starts CaseActivity with the
 * case and connection flags, and finishes. OnResume creates the timer but does not start it. Each
 * finished request starts it, and its Elapsed handler stops it and calls Refresh again, so polls
 * run one after another four seconds apart without overlapping. OnPause and OnDestroy dispose the
 * timer, which ends polling.
 */
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using Noodle;
using Android.Content.PM;
using QuasaNor.Api.Domain;
using System.Timers;
using System;

namespace MelvaNor.Android.Activities.Cases
{  
  [global::Android.App.Activity(
    Icon = "@drawable/currentcaseandroidwhite",
    Theme = "@style/Theme.MelvaNorCurrentCaseMaterial",
    ScreenOrientation = ScreenOrientation.Portrait)]
  public class CurrentCaseActivity : global::Android.Support.V7.App.AppCompatActivity 
  {
    private CoreClient _coreClient;
    private global::Android.Widget.TextView _noCaseTextView;
    private Timer _timer;
    private global::Android.Widget.ProgressBar _progressBar;

    protected override void OnCreate(global::Android.OS.Bundle bundle)
    {
      base.OnCreate(bundle);

      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      Title = GetString (Resource.String.activecase);

      _coreClient = EngineContext.Resolve<CoreClient>();
      if (MelvaNorApplication.ConnectionSession != null) {
        _coreClient.ConnectFor (MelvaNorApplication.ConnectionSession);
      }

      SetContentView(Resource.Layout.currentcaselayout);

      _progressBar = FindViewById<global::Android.Widget.ProgressBar>(Resource.Id.currentcase_progressbar);
      _noCaseTextView = FindViewById<global::Android.Widget.TextView>(Resource.Id.currentcase_statusmessage);     
    }

    protected override void OnResume()
    {
      base.OnResume();

      _timer = new Timer(4000);
      _timer.Elapsed += (sender, e) =>
      {
        ((Timer)sender).Stop();
        // Get the current case
        QuasaNor.Client.App.RunOnUIThread(Refresh);
      };
      // Try initially to load a case.
      Refresh();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      _coreClient.Dispose();
      _noCaseTextView.Dispose();
      if (_timer != null) {
        _timer.Stop ();
        _timer.Dispose ();
        _timer = null;
      }
    }

    protected override void OnPause()
    {
      base.OnPause();
      if (_timer != null) {
        _timer.Stop ();
        _timer.Dispose ();
        _timer = null;
      }
    }

    public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
    {
      switch (item.ItemId) 
      {
        case global::Android.Resource.Id.Home:
          // Home button pressed - exit activity
          this.Finish();
          return true;
      }

      return base.OnOptionsItemSelected(item);
    }

    public void Refresh()
    {
      _progressBar.Visibility = global::Android.Views.ViewStates.Visible;      
      // With no session the error is reported and the method returns before any request is made.
      // The timer is never restarted, so polling stops until the next OnResume.
      if (MelvaNorApplication.ConnectionSession == null) {
        QuasaNor.Client.App.HandleDeviceConnectionException (new RequestException (global::Android.App.Application.Context.GetString (Resource.String.notconnectedtoserver)));
        return;
      }
      _coreClient.GetCurrentCase(response =>
        {          
          LoadFor(response.CurrentCase);
        },
        exception =>
        {          
          if (exception is QuasaNor.Client.RequestException) {
            QuasaNor.Client.App.HandleDeviceConnectionException (exception as RequestException);
          }
          else { 
            // An unexpected exception occurred.  Throw it back up through to refer to
            // the global exception handler.
            throw exception;
          }
        })
      .ContinueWith(task =>
        {          
          // Runs after both success and failure. The null check covers a timer already disposed by
          // OnPause or LoadFor.
          if (_timer != null) {
            _timer.Start ();
          }
        }, QuasaNor.Client.App.UITaskScheduler);
    }

    public void LoadFor(CaseDTO caseItem)
    {      
      QuasaNor.Client.App.RunOnUIThread(() =>
        {
          // With no active case only the message is shown. The timer is kept, and the continuation
          // in Refresh starts it for the next poll.
          if (caseItem == null)
          {
            _noCaseTextView.Visibility = global::Android.Views.ViewStates.Visible;
            return;
          }

          if (_timer != null) {
            _timer.Stop ();
            _timer.Dispose ();
            _timer = null;
          }
          // The Case and UseConnectionSession extras carry the flags the case screen's fragments
          // use, and CaseMediaItemsFragment.MediaItemSelected reads CaseName back from this
          // intent.
          var intent = new global::Android.Content.Intent (this, typeof(CaseActivity));
          intent.PutExtra ("CaseName", caseItem.ToString());
          intent.PutExtra ("CaseId", caseItem.Id);
          intent.PutExtra ("Case", Util.SerializeToJsonString (caseItem));
          intent.PutExtra ("UseConnectionSession", true);
          intent.PutExtra ("IsCurrentCase", true);
          this.StartActivity (intent);
          this.Finish ();
        });
    }
  }
}
