namespace XPAD.Survey
{
    public partial class ShiftGPSBaseActivity
    {
        // The bar's apply and cancel buttons (positions 2 and 3, after back and next), shown by
        // turns as the selected base is or is not the localization's active station.
        const short ShowPointIndexOnGraph = 2;
        const short ReadCurrentCoordsFromGPS = 2;
        const short IsReviewActive = 2;
        const short InverseNEZ = 3;
        const short ShowPointOnGraph = 3;
    }
}
