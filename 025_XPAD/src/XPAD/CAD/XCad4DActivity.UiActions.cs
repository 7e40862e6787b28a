/*
 * Declares nested helper classes of the partial XCad4DActivity; each one holds a reference to the
 * activity in its Activity field and runs one UI action on it. The actions are: showing or hiding
 * bottom bar buttons from a flags value, moving the CAD view, fitting the view to two points, and
 * drawing an entity and then staking it out. Callers fill in the public fields before calling the
 * action method. Ids, masks, visibility states and delays are read through
 * Surveying.ResourceIds.GetInt instead of being written as literals.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;
using System;
using System.Linq;
using System.Threading;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
	{

		#region Class Members

		/// <summary>
		/// Shows or hides the buttons of the bottom bar according to the input buttons flags
		/// </summary>
		private sealed partial class ButtonVisibilityUpdater
		{
			/// <summary>
			/// The two loops first apply one looked-up state across two ranges of button ids. The
			/// four flag checks run after them, so wherever one of their ids falls inside a range,
			/// the flag-based state is the one left on the bar.
			/// </summary>
			public void SetButtonsVisibility()
			{
				// Runs from a start id up to, but not including, an end id, advancing by a
				// looked-up step.
				for (int i = Surveying.ResourceIds.GetInt(351595); i < Surveying.ResourceIds.GetInt(351607); i += Surveying.ResourceIds.GetInt(351603))
				{
					Activity.BottomBar.SetButtonVisibility(i, (ViewStates)Surveying.ResourceIds.GetInt(351599));
				}
				for (int i = Surveying.ResourceIds.GetInt(351611); i < Surveying.ResourceIds.GetInt(351623); i += Surveying.ResourceIds.GetInt(351619))
				{
					Activity.BottomBar.SetButtonVisibility(i, (ViewStates)Surveying.ResourceIds.GetInt(351615));
				}

				// Masks Buttons with one looked-up value and compares the result with another.
				// Each of the four blocks follows this pattern, and each picks one of two
				// SetButtonVisibility calls.
				if (((int)Buttons & Surveying.ResourceIds.GetInt(351627)) == Surveying.ResourceIds.GetInt(351631))
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351635), (ViewStates)Surveying.ResourceIds.GetInt(351639));
				}
				else
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351643), (ViewStates)Surveying.ResourceIds.GetInt(351647));
				}

				if (((int)Buttons & Surveying.ResourceIds.GetInt(351651)) == Surveying.ResourceIds.GetInt(351655))
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351659), (ViewStates)Surveying.ResourceIds.GetInt(351663));
				}
				else
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351667), (ViewStates)Surveying.ResourceIds.GetInt(351671));
				}

				if (((int)Buttons & Surveying.ResourceIds.GetInt(351675)) == Surveying.ResourceIds.GetInt(351679))
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351683), (ViewStates)Surveying.ResourceIds.GetInt(351687));
				}
				else
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351691), (ViewStates)Surveying.ResourceIds.GetInt(351695));
				}

				if (((int)Buttons & Surveying.ResourceIds.GetInt(351699)) == Surveying.ResourceIds.GetInt(351703))
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351707), (ViewStates)Surveying.ResourceIds.GetInt(351711));
				}
				else
				{
					Activity.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(351715), (ViewStates)Surveying.ResourceIds.GetInt(351719));
				}
			}
		}

		/// <summary>
		/// Moves the view port according to the given increments
		/// </summary>
		private sealed class ShowCoordinatesAction
		{
			public XCad4DActivity Activity;
			public double X;
			public double Y;

			/// <summary>
			/// X and Y go to cadView.MoveView unchanged; Activity must be set before this is
			/// called.
			/// </summary>
			public void ApplyMove()
			{
				//Set the new view and refresh the cadPanel.
				Activity.cadView.MoveView(X, Y);
			}
		}

		/// <summary>
		/// Zooms the current view up to the extents given by two points
		/// </summary>
		private sealed class ShowVectorAction
		{
			public XCad4DActivity Activity;
			public MIRITIA.Core.XYZPoint FirstPoint;
			public MIRITIA.Core.XYZPoint SecondPoint;

			/// <summary>
			/// Min and max make the rectangle independent of point order. For example, FirstPoint
			/// (10,5) and SecondPoint (2,8) give X1=2, Y1=5, X2=10, Y2=8. Z is not used.
			/// </summary>
			public void ApplyViewRectangle()
			{
				MIRITIA.Core.RectangleD viewLimits = new MIRITIA.Core.RectangleD();
				viewLimits.X1 = Math.Min(FirstPoint.X, SecondPoint.X);
				viewLimits.Y1 = Math.Min(FirstPoint.Y, SecondPoint.Y);
				viewLimits.X2 = Math.Max(FirstPoint.X, SecondPoint.X);
				viewLimits.Y2 = Math.Max(FirstPoint.Y, SecondPoint.Y);
				Activity.cadView.SetCurrentView(viewLimits, true, true);
			}
		}

		/// <summary>
		/// Draws the given entity and starts its stakeout
		/// </summary>
		private sealed class DrawingTask
		{
			public Surveying.CadEntity Source;
			public XCad4DActivity Activity;

			/// <summary>
			/// Source is stored as the activity's selectedEntity first, so StakeoutEntity and other
			/// activity code work on the same entity. The empty catch swallows any exception, so a
			/// failure in one step skips the remaining steps without notice.
			/// </summary>
			public void Run()
			{
				try
				{
					//Store the entity
					Activity.selectedEntity = Source;
					// IsEnabled is true exactly when the looked-up value is nonzero.
					Activity.selectedEntity.IsEnabled = Surveying.ResourceIds.GetInt(351731) != 0;

					//Draw the entity
					Activity.selectedEntity.DrawWithLayer(Activity.surveyContext, Activity.cadView, (DrawingMode)Surveying.ResourceIds.GetInt(351735));

					//Sleep
					Thread.Sleep(Surveying.ResourceIds.GetInt(351739));

					//Start the stakeout
					Activity.StakeoutEntity(Activity.selectedEntity);
				}
				catch
				{
				}
			}
		}

		#endregion Class Members
	}
}
