/*
 * Holds a double that setValue keeps within -360 to 360 inclusive, throwing a plain Exception
 * otherwise, and prints it culture-invariantly.
 */
using System;

namespace Google.KML
{
	public struct geAngle360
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

		public geAngle360(double value)
		{
			// A struct constructor must assign every field before calling an instance method such
			// as setValue.
			_value = value;
			setValue(value);
		}
		
		private void setValue(double newValue)
		{
			if((newValue >= -360)&&(newValue <= 360))
			{
				_value = newValue;
				return;
			}

			throw new Exception("Value must be >= -360 and <= 360.");
		}

		public override string ToString()
		{
			return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
