namespace Surveying
{
    public partial class AdjustmentTable
    {
        /// <summary>
        /// The field book report's summary of the localization's points: the points that take
        /// part in the fit (valid and active) out of all the points, as "used/total".
        /// </summary>
        public string GetSummary()
        {
            int count = System.Math.Min(System.Math.Max(Count, 0), Points.Length);
            int used = 0;
            for (int i = 0; i < count; i++)
                if (Points[i] != null && Points[i].IsValid && Points[i].IsActive)
                    used++;
            return used.ToString() + "/" + count.ToString();
        }
    }
}
