/*
 * Collects the group and user credentials for a collaborative session and then runs the
 * subscription. The fragment inflates a six-panel input layout, captions it from the owning
 * dlgXLive's string table and pre-fills it from the saved XLive settings. ValidateInputs holds all
 * the input checks, and StartSetupTask runs none of its own. The nested XLiveSetupTask reads the
 * panels back through Owner.SetupFragment, saves them to settings, checks the channel group and
 * subscribes. Its static stage field carries the point of failure from RunSetup to OnComplete,
 * which either closes the activity with Result.Ok or shows a warning.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Support.V4.App;

using System;
using Java.IO;


using MIRITIA;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;

namespace XPAD {
    /*=======================================================================================================*/
    /// <summary>
    /// XLiveFragment_Setup.
    /// </summary>
    //-------------------------------------------------------------------------------------------------------
    /*=======================================================================================================*/
    public class XLiveFragment_Setup : Android.Support.V4.App.Fragment {
        /*=========================================================================================================*/
        #region VARIABLES DECLARATION
        //=========================================================================================================*/
        public Android.Views.View view;
        /// <summary>
        /// Provides the string table, the CollabManager and the context that every warning dialog
        /// in this fragment is shown on.
        /// </summary>
        internal dlgXLive Owner;

        /// <summary>
        /// Only receives a caption; the four PanelTextInput fields below hold the editable values.
        /// </summary>
        private PanelLabelInput groupLabelInput;
        private PanelTextInput groupAliasInput;
        private PanelTextInput groupPasswordInput;
        private PanelTextInput clientAliasInput;
        private PanelTextInput userPasswordInput;
        /// <summary>
        /// Display only: it is disabled in OnCreateView and none of the code here reads it back.
        /// </summary>
        private PanelTextInput fileInput;
        //=========================================================================================================*/
        #endregion VARIABLES DECLARATION
        /*=========================================================================================================*/
        /*---------------------------------------------------------------------------------------------------------
        ** Constructor.
        **-------------------------------------------------------------------------------------------------------*/
        /// <summary>
        /// XLiveFragment_Setup.
        /// </summary>
        /// <param name="activity">
        /// Parent activity.
        /// </param>
        //--------------------------------------------------------------------------------------------------------*/
        public XLiveFragment_Setup() { } // Constructor
        /// <summary>
        /// Captions and validation read Owner.Strings and Owner.CollabManager; the parameterless
        /// constructor leaves Owner null, and OnCreateView then takes it from the hosting activity.
        /// </summary>
        public XLiveFragment_Setup(dlgXLive activity) { Owner = activity; } // Constructor
        /*---------------------------------------------------------------------------------------------------------
        **
        **-------------------------------------------------------------------------------------------------------*/
        /// <summary>
        /// OnCreateView
        /// </summary>
        //--------------------------------------------------------------------------------------------------------*/
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) {
            // The host must be a dlgXLive, or the cast gives null and the first Owner.Strings read
            // below throws a NullReferenceException.
            if ( Owner == null )
                Owner = Activity as dlgXLive;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.MIRITIA_PanelTextInput6, container, false);

            // Panel1 to Panel5 map in order to group alias, group password, client alias, user
            // password and the file line.
            groupLabelInput = view.FindViewById<PanelLabelInput>( Resource.Id.MIRITIA_PanelTextInput6_PanelLabelInput );
            groupAliasInput = view.FindViewById<PanelTextInput>( Resource.Id.MIRITIA_PanelTextInput6_Panel1 );
            groupPasswordInput = view.FindViewById<PanelTextInput>( Resource.Id.MIRITIA_PanelTextInput6_Panel2 );
            clientAliasInput = view.FindViewById<PanelTextInput>( Resource.Id.MIRITIA_PanelTextInput6_Panel3 );
            userPasswordInput = view.FindViewById<PanelTextInput>( Resource.Id.MIRITIA_PanelTextInput6_Panel4 );
            fileInput = view.FindViewById<PanelTextInput>( Resource.Id.MIRITIA_PanelTextInput6_Panel5 );

            groupLabelInput.Caption = Owner.Strings[ "Client_Group" ];
            groupAliasInput.Caption = Owner.Strings[ "Client_Group_Alias" ];
            groupPasswordInput.Caption = Owner.Strings[ "Group_Password" ];
            clientAliasInput.Caption = Owner.Strings[ "Client_Alias" ];
            userPasswordInput.Caption = Owner.Strings[ "User_Password" ];
            
            // Values come from the settings that RunSetup writes back, so the last submitted
            // entries reappear when the fragment is shown again.
            groupAliasInput.EditComponent.Text = MainActivity.AppActivity.AppSettings.XLiveSettings.Group;
            // Limits passed are 20 for the group alias, 32 for the group password and 10 for the
            // user password; the client alias gets none.
            groupAliasInput.EditComponent.SetLenght(20); 
            groupPasswordInput.EditComponent.SetLenght(32);

            // Client alias and user password are both put into upper-case editing.
            clientAliasInput.EditComponent.SetUpperCaseEdit();
            userPasswordInput.EditComponent.SetUpperCaseEdit();
            userPasswordInput.EditComponent.SetLenght(10); 
            clientAliasInput.EditComponent.Text = MainActivity.AppActivity.AppSettings.XLiveSettings.UserID;
            userPasswordInput.EditComponent.Text = MainActivity.AppActivity.AppSettings.XLiveSettings.UserCode;
            groupPasswordInput.EditComponent.Text = MainActivity.AppActivity.AppSettings.XLiveSettings.Password;

            fileInput.Caption = Owner.Strings[ "XLiveFile" ];
            // The file panel only shows a fixed message and is disabled so it cannot be edited.
            fileInput.EditComponent.Text = Owner.Strings[ "no_files_pending" ];
            fileInput.EditComponent.Enabled = false;
            return view;
        } // OnCreateView
        /*---------------------------------------------------------------------------------------------------------
        **
        **-------------------------------------------------------------------------------------------------------*/
        /// <summary>
        /// ValidateInputs
        /// </summary>
        //--------------------------------------------------------------------------------------------------------*/
        internal bool ValidateInputs() {
            // Turns false at the first failed rule; the else-if chains make sure at most one
            // warning is shown per call.
            bool c = true;
            // The empty check runs before IsValidName, so an empty alias gets the group warning
            // without reaching the CollabManager.
            if ( groupAliasInput.EditComponent.Text.Length == 0 || !Owner.CollabManager.IsValidName( groupAliasInput.EditComponent.Text ) ) {
                c = false;
                MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "Client_Group" ], Owner.Strings[ "msg_group_invalid" ] );
            }
            else if ( groupPasswordInput.EditComponent.Text.Length == 0 ) {
                c = false;
                MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "Group_Password" ], Owner.Strings[ "msg_grp_pass" ] );
            }
            else if ( groupPasswordInput.EditComponent.Text.Length < 8 ) {
                c = false;
                MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "Group_Password" ], Owner.Strings[ "msg_grp_pass_error" ] );
            }

            // User fields are checked only once both group fields pass. For example, an empty
            // alias together with an empty client alias shows just the group warning.
            if ( c ) {
                if ( clientAliasInput.EditComponent.Text.Length == 0 ) {
                    c = false;
                    MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "Client_Alias" ], Owner.Strings[ "msg_client_alias" ] );
                }
                else if ( userPasswordInput.EditComponent.Text.Length == 0 ) {
                    c = false;
                    MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "User_Password" ], Owner.Strings[ "msg_user_pass" ] );
                }
            }
            return c;
        } // ValidateInputs
        /*---------------------------------------------------------------------------------------------------------
        **
        **-------------------------------------------------------------------------------------------------------*/
        /// <summary>
        /// StartSetupTask
        /// </summary>
        //--------------------------------------------------------------------------------------------------------*/
        internal void StartSetupTask() {
            // Create task and execute it
            var pTask = new XLiveSetupTask( Owner, Owner.Strings[ "doing_subscribe" ], Owner.Strings[ "doing_subscribe_detail" ] );
            // RunSetup never reads its parameters, so this argument carries no data; all inputs
            // are read from the fragment's panels.
            pTask.Execute( "" );
        } // StartSetupTask
        /*---------------------------------------------------------------------------------------------------------
        **
        **-------------------------------------------------------------------------------------------------------*/
        /// <summary>
        /// XLiveSetupTask
        /// </summary>
        //--------------------------------------------------------------------------------------------------------*/
        internal class XLiveSetupTask : MIRITIA.Dialogs.WaitingDialogTask {
            /// <summary>
            /// Static because RunSetup and OnComplete are static. C# forbids referencing the
            /// instance in a base(...) initializer, so instance methods could not be passed there.
            /// Each new task overwrites this field.
            /// </summary>
            static dlgXLive Owner;
            public XLiveSetupTask( dlgXLive activity, string title, string message ) : base( activity, title, message, RunSetup, OnComplete ) { Owner = activity; }
   
            /// <summary>
            /// Failure marker for OnComplete: 2 once the inputs are read, 3 when the channel group
            /// is missing and 5 when Subscribe fails. Only 5 gets its own message.
            /// </summary>
            static int stage = 0;
    
            /// <summary>
            /// Reads the inputs, saves them, checks the channel group (except in MiniChat mode) and
            /// subscribes. The returned bool becomes OnComplete's Succeeded.
            /// </summary>
            private static bool RunSetup( MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updMess, params Java.Lang.String[] p1 ) {
                try {
                    bool bOK = true;
                    string channel_group;
                    // The channel group name is the alias followed by the group password, e.g.
                    // alias "TEAM" and password "secret12" give "TEAMsecret12".
                    channel_group = Owner.SetupFragment.groupAliasInput.EditComponent.Text
                        + Owner.SetupFragment.groupPasswordInput.EditComponent.Text;
                    // Set on every run, which clears a 3 or 5 left by an earlier attempt before
                    // the new checks begin.
                    stage = 2;
                    // Settings are saved before any check, so the entered values persist even if
                    // the group check or the subscription then fails.
                    MainActivity.AppActivity.AppSettings.XLiveSettings.Group = Owner.SetupFragment.groupAliasInput.EditComponent.Text;
                    MainActivity.AppActivity.AppSettings.XLiveSettings.UserID = Owner.SetupFragment.clientAliasInput.EditComponent.Text;
                    MainActivity.AppActivity.AppSettings.XLiveSettings.UserCode = Owner.SetupFragment.userPasswordInput.EditComponent.Text;
                    MainActivity.AppActivity.AppSettings.XLiveSettings.Password = Owner.SetupFragment.groupPasswordInput.EditComponent.Text;
                    MainActivity.AppActivity.AppSettings.SaveSettings();

                    // MiniChat mode skips the existence check and goes straight to subscribing.
                    if ( Owner.Mode == dlgXLiveMode.MiniChat ) {
                        // there is nothing to check
                        bOK = true;
                    }
                    else if ( !Owner.CollabManager.ChannelGroupExists( channel_group ) ) {
                        bOK = false;
                        stage = 3;
                    }

                    if ( bOK ) {
                        // Credentials are copied into the CollabManager before Subscribe, which is
                        // called on its MessageChannel.
                        Owner.CollabManager.CurrentGroup = Owner.SetupFragment.groupAliasInput.EditComponent.Text;
                        Owner.CollabManager.Password = Owner.SetupFragment.groupPasswordInput.EditComponent.Text;
                        Owner.CollabManager.UserID = Owner.SetupFragment.clientAliasInput.EditComponent.Text;
                        Owner.CollabManager.UserCode = Owner.SetupFragment.userPasswordInput.EditComponent.Text;
                        bOK = Owner.CollabManager.Subscribe( Owner.CollabManager.MessageChannel );
                        if ( !bOK ) {
                            stage = 5;
                        }
                    }
                    return bOK;
                }
                catch {
                    return false;
                }
            } // RunSetup
            /*---------------------------------------------------------------------------------------------------------
            **
            **-------------------------------------------------------------------------------------------------------*/
            /// <summary>
            /// OnComplete
            /// </summary>
            //--------------------------------------------------------------------------------------------------------*/
            private static void OnComplete( bool Succeeded ) {
                // Finishing the activity and showing dialogs are both done inside RunOnUiThread.
                Owner.RunOnUiThread( delegate() {
                    if ( Succeeded ) {
                        // Hands Result.Ok back to whatever started the dlgXLive, then closes it.
                        Owner.SetResult( Result.Ok );
                        Owner.Finish();
                    }
                    else {
                        // Only a failed Subscribe (stage 5) gets the wrong-password message. A
                        // missing channel group (stage 3) or an exception falls through to the
                        // connection warning.
                        if ( stage == 5 ) {
                            MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "error_title" ], Owner.Strings[ "password_is_wrong" ] );
                        }
                        else {
                            MIRITIA.Messages.MessageWarningOK( Owner, Owner.Strings[ "impossible_to_connect_X-Live" ], Owner.Strings[ "verify_internet" ] );
                        }
                    }
                } );
            } // OnComplete
        } // XLiveSetupTask
    } // XLiveFragment_Setup
} // XPAD
