/*
 * Holds two plain data records for a horizontal adjustment: one observation with its type,
 * numbering, channel, value and uncertainty, and the settings for running an adjustment. Each
 * class has a parameterless constructor that fills every field from ResourceIds integer or double
 * lookups. The other constructor takes the main values directly.
 */
using Android.Util;
using XPAD.TPS;

namespace Surveying
{
    public class HorizontalObservation
    {
        public HorizontalNetAdjObservationType ObservationType;
        public int Sequence;
        public int Number;
        public int Channel;
        public double Value;
        public double Uncertainty;
        public HorizontalObservation()
        {
            // The observation type is read as an integer and cast, so these defaults depend
            // entirely on what the lookups return.
            ObservationType = (HorizontalNetAdjObservationType)ResourceIds.GetInt(313197);
            Sequence = ResourceIds.GetInt(313201);
            Number = ResourceIds.GetInt(313205);
            Channel = ResourceIds.GetInt(313209);
            Value = ResourceIds.GetDouble(313213);
            Uncertainty = ResourceIds.GetDouble(313221);
        }
        /// <summary>
        /// The parameters come in the order type, number, sequence, which differs from the field
        /// order, so a caller who swaps number and sequence gets no error.
        /// </summary>
        public HorizontalObservation(HorizontalNetAdjObservationType type,
                                     int number,
                                     int sequence,
                                     int channel,
                                     double value,
                                     double uncertainty)
        {
            ObservationType = type;
            Sequence = sequence;
            Number = number;
            Channel = channel;
            Value = value;
            Uncertainty = uncertainty;
        }

    }
    public class AdjustmentOptions
    {
        public int Iterations;
        public bool UseWeights;
        public double MinValue;
        public double MaxValue;
        public double LowerBound;
        public double UpperBound;
        public double Scale;
        public double Offset;
        public AdjustmentOptions()
        {
            Iterations = ResourceIds.GetInt(313229);
            // Any nonzero integer turns weighting on, and 0 turns it off.
            UseWeights = ResourceIds.GetInt(313233) != 0;
            MinValue = ResourceIds.GetDouble(313237);
            MaxValue = ResourceIds.GetDouble(313245);
            LowerBound = ResourceIds.GetDouble(313253);
            UpperBound = ResourceIds.GetDouble(313261);
            Scale = ResourceIds.GetDouble(313269);
            Offset = ResourceIds.GetDouble(313277);
        }
        public AdjustmentOptions(bool useWeights,
                                 int iterations,
                                 double minValue,
                                 double maxValue)
        {
            Iterations = iterations;
            UseWeights = useWeights;
            MinValue = minValue;
            MaxValue = maxValue;
            // The bounds start equal to the given min and max, while Scale and Offset still come
            // from ResourceIds under ids other than those the parameterless constructor uses.
            LowerBound = minValue;
            UpperBound = maxValue;
            Scale = ResourceIds.GetDouble(313285);
            Offset = ResourceIds.GetDouble(313293);
        }
    }
}
