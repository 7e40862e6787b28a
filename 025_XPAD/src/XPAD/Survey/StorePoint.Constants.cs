namespace XPAD.Survey
{
    /// <summary>
    /// The positions of the page names in the store-point screen's page array, and the request
    /// codes of the keypad and of the picture taken for the point.
    /// </summary>
    public partial class StorePoint
    {
        const short FIRST_PAGE = 0;
        const short SECOND_PAGE = 1;
        const short THIRD_PAGE = 2;
        const short CODE_REQUESTCODELIST = 1;
        const int SHOW_KEYPAD_300 = 300;
    }
}
