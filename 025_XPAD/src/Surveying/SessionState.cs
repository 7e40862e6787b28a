/*
 * Holds four string values and an active flag, all cleared when constructed and again on each
 * Reset call.
 */
namespace Surveying
{
    class SessionState
    {
        public string FirstValue;
        public string SecondValue;
        public string ThirdValue;
        public string FourthValue;
        public bool IsActive;

        public SessionState()
        {
            Reset();
        }

        public void Reset()
        {
            FirstValue = "";
            SecondValue = "";
            ThirdValue = "";
            FourthValue = "";
            // Any nonzero lookup result counts as active, and the lookup is repeated on every
            // Reset.
            IsActive = ResourceIds.GetInt(126714) != 0;
        }
    }
}
