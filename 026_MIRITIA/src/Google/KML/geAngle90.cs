/*
 * Holds a double that setValue keeps within -90 to 90 inclusive, throwing otherwise, and prints it
 * culture-invariantly.
 */
using System;

namespace Google.KML
{
	public struct geAngle90
	{
		private double _value;

		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				setValue(value);
			}
		}

		public geAngle90(double value)
		{
			_value = value;
			setValue(value);
		}
		
		private void setValue(double newValue)
		{
			// NaN fails both comparisons, so it throws as well, both in the constructor and
			// through the Value setter.
			if((newValue >= -90)&&(newValue <= 90))
			{
				_value = newValue;
				return;
			}

			throw new Exception("Value must be >= -90 and <= 90.");
		}

		public override string ToString()
		{
			return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
