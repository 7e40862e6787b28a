using System;

namespace Google.KML
{

	/// <summary>
	/// This structure ensures that the values assigned to it are between -180 and +180 degrees.
	/// </summary>
	public struct geAngle180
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

		public geAngle180(double value)
		{
			// Fields must be assigned before setValue can be called from a struct constructor.
			_value = value;
			setValue(value);
		}
		
		private void setValue(double newValue)
		{
			// Bounds are inclusive; NaN fails the test and throws.
			if((newValue >= -180)&&(newValue <= 180))
			{
				_value = newValue;
				return;
			}

			throw new Exception("Value must be >= -180 and <= 180");
		}

		public override string ToString()
		{
			return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
