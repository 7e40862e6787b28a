using System;
using Android.Widget;
using MIRITIA.Components.UI;

namespace XPAD.Roads
{
    public partial class dlgWhereIAmTPS
    {
        /// <summary>
        /// The screen's own numbers: the places of its texts in choiceLabels (the title, the bar
        /// buttons' texts, the confirm caption, the messages), and the bar's first two buttons
        /// (back, options) with the first one's weight.
        /// </summary>
        private enum Strs
        {
            kTitle = 0,
            kBackButton = (int)BottomBarButton.Back,
            kBackButtonWeight = 0,
            kOptionButton = (int)BottomBarButton.Option,
            kOptionCaption = 1,
            kBtnMap = 2,
            kBtnCAD = 3,
            kBtnRoads = 4,
            kConfirmCaption = 5
        }

        private enum Msgs
        {
            nearby_point_found = 6,
            targetHeightCaption = 7,
            selectStation = 8
        }

        /// <summary>The confirm button's caption.</summary>
        private string confirmCaption { get { return choiceLabels[(int)Strs.kConfirmCaption]; } }

        /// <summary>The confirm button stores the point at the position shown beside it.</summary>
        private void OnConfirmClicked(object sender, EventArgs e)
        {
            StartStorePoint();
        }

        /// <summary>The 3D view asks for the scene and the job's entities when it first shows.</summary>
        private void LoadDrawingData()
        {
            glViewer3D.GLView.GetRenderer().ReloadData();
        }

        /// <summary>A message shown as a toast once posted to the UI thread.</summary>
        private class MessageDisplay
        {
            public string message;

            public void ShowToast()
            {
                Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
            }
        }
    }
}
