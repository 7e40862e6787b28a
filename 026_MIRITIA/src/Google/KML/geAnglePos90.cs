/*
 * Holds a double that setValue keeps within 0 to 90 inclusive, throwing otherwise, and prints it
 * culture-invariantly.
 */
using System;

namespace Google.KML
{
	public struct geAnglePos90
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

		public geAnglePos90(double value)
		{
			_value = value;
			setValue(value);
		}
		
		private void setValue(double newValue)
		{
			if((newValue >= 0)&&(newValue <= 90))
			{
				_value = newValue;
				return;
			}

			throw new Exception("Value must be >=0 and <= 90");
		}

		public override string ToString()
		{
			// Invariant culture always gives a '.' decimal separator, so 45.5 prints as "45.5"
			// whatever the device locale.
			return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
