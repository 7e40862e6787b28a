/*
 * Fits a seven-parameter similarity transform (one scale, three rotations, three translations)
 * that carries projected local points, each with a height, onto target Cartesian positions, and
 * then uses it to convert between geodetic and local coordinates. Calibrate resets the parameters
 * and runs an iterative least-squares adjustment. That adjustment seeds the parameters with
 * ComputeApproximateParameters, then repeatedly builds a design matrix and misclosure vector and
 * adds the corrections until they are small. The fitted parameters and the cached rotation
 * elements r11..r33 are shared state used by TransformPoint, TryToLocal, TryToGeodetic and
 * RotationAzimuth, and those conversions work only after a successful fit has set isValid.
 */
namespace Surveying {
using System;
public class GeodeticAdjustment : AdjustmentTable
{
	private const int MaxIterations = 50;

	/// <summary>
	/// Elements of the rotation matrix, named row then column: r11, r12 and r13 produce the X
	/// output in TransformPoint. They are derived from rotationX/Y/Z only by UpdateRotationMatrix,
	/// so changing a rotation angle has no effect until that method runs.
	/// </summary>
	private double                r11;

	private double                r21;

	private double                r31;

	private double                r12;

	private double                r22;

	private double                r32;

	private double                r13;

	private double                r23;

	private double                r33;

	/// <summary>
	/// Translation added after scaling and rotating; it is the last step of the model target =
	/// scale * R * (localX, localY, height) + t.
	/// </summary>
	private double                translationX;

	private double                translationY;

	private double                translationZ;

	/// <summary>
	/// Rotation angles about X, Y and Z, returned by GetParameters as omega, phi and kappa. They
	/// feed the matrix through UpdateRotationMatrix.
	/// </summary>
	private double                rotationX;

	private double                rotationY;

	private double                rotationZ;

	/// <summary>
	/// Uniform scale factor that multiplies the rotated vector before the translation is added.
	/// </summary>
	private double                scale;

	public GeodeticAdjustment()
	{
		ResetState();
	}

	/// <summary>
	/// Restores the validity flag, the point count and all seven parameters from ResourceIds. The r
	/// fields are not recomputed here, so they keep the values from the last UpdateRotationMatrix
	/// call.
	/// </summary>
	public override void ResetState()
	{
		this.isValid = ( ( ResourceIds.GetInt( 317437 ) != 0 ) );
		this.pointCount = (short)( ResourceIds.GetInt( 317441 ) );
		this.translationX = ( ResourceIds.GetDouble( 317445 ) );
		this.translationY = ( ResourceIds.GetDouble( 317453 ) );
		this.translationZ = ( ResourceIds.GetDouble( 317461 ) );
		this.rotationX = ( ResourceIds.GetDouble( 317469 ) );
		this.rotationY = ( ResourceIds.GetDouble( 317477 ) );
		this.rotationZ = ( ResourceIds.GetDouble( 317485 ) );
		this.scale = ( ResourceIds.GetDouble( 317493 ) );
	}

	/// <summary>
	/// isValid is replaced by the outcome of the adjustment, so a failed fit leaves the conversion
	/// methods returning their default outputs.
	/// </summary>
	public override void Calibrate( LocationRecord[] points, MIRITIA.CoordTransf.CoordSystem coordSystem )
	{
		this.ResetState();
		this.isValid = ( this.Adjust( points, coordSystem ) );
	}

	public double Scale
	{
		get
		{
			return ( this.scale );
		}
	}

	/// <summary>
	/// Gauss-Newton adjustment over all collected points. It returns the flag read at the start
	/// unless the corrections converge before the iteration bound is reached.
	/// </summary>
	private bool Adjust( LocationRecord[] points, MIRITIA.CoordTransf.CoordSystem coordSystem )
	{
		bool result = ( ResourceIds.GetInt( 317501 ) != 0 );
		this.ResetState();
		// Stops early when the points cannot be collected or when there are too few of them. In
		// that case the parameters stay at their reset values.
		if( this.CollectPoints( points, ( ResourceIds.GetInt( 317505 ) != 0 ) ) )
		{
			if( this.pointCount >= ( ResourceIds.GetInt( 317509 ) ) )
			{
				try
				{
					this.BuildProjection( null );
					// The starting values must be close enough for the linearised model to
					// converge, which is why they are estimated before the first iteration.
					this.ComputeApproximateParameters();
					// B is the design matrix with several rows per point and one column per
					// parameter. N is the single-column misclosure vector, with the same number of
					// rows as B.
					MIRITIA.Core.Matrix.GeneralMatrix B = new MIRITIA.Core.Matrix.GeneralMatrix( ( this.pointCount * ResourceIds.GetInt( 317513 ) ), ( ResourceIds.GetInt( 317517 ) ) );
					MIRITIA.Core.Matrix.GeneralMatrix N = new MIRITIA.Core.Matrix.GeneralMatrix( ( this.pointCount * ResourceIds.GetInt( 317521 ) ), ( ResourceIds.GetInt( 317525 ) ) );

					for( int iteration = ResourceIds.GetInt( 317529 ); iteration < ( ResourceIds.GetInt( 317541 ) ); iteration += ( ResourceIds.GetInt( 317537 ) ) )
					{
						this.FillDesignMatrix( ref B );
						this.FillMisclosureVector( ref N );
						MIRITIA.Core.Matrix.GeneralMatrix Bt = B.Transpose();
						MIRITIA.Core.Matrix.GeneralMatrix BtB = Bt.Multiply( B );
						// Solves the normal equations, Delta = (Bt B)^-1 Bt N, which gives the
						// least-squares correction to each parameter. If Bt B is singular, the
						// exception is caught by the empty catch and the result keeps its initial
						// flag.
						MIRITIA.Core.Matrix.GeneralMatrix Delta = BtB.Inverse().Multiply( Bt ).Multiply( N );
						// On convergence the residuals are computed from the current parameters
						// and the loop ends. The correction found in this last pass is not added.
						if( this.HasConverged( Delta ) )
						{
							this.ComputeResiduals();
							result = ( ResourceIds.GetInt( 317533 ) != 0 );
							break;
						}
						else
						{
							this.ApplyCorrections( Delta );
						}
					}
				}
				catch
				{
				}
			}
		}
		// If the iteration bound is reached without convergence, the flag keeps the value it was
		// given at the start of the method.
		return result;
	}

	/// <summary>
	/// Applies the fitted model to a point in place. UpdateRotationMatrix runs first so the result
	/// matches the current angles. Example: with all angles zero the matrix is the identity, so
	/// scale 2 and translation (10,0,0) map (1,2,3) to (12,4,6).
	/// </summary>
	public void TransformPoint( ref double x, ref double y, ref double z )
	{
		this.UpdateRotationMatrix();
		double xNew = this.scale * ( x * this.r11 + y * this.r12 + z * this.r13 ) + this.translationX;
		double yNew = this.scale * ( x * this.r21 + y * this.r22 + z * this.r23 ) + this.translationY;
		double zNew = this.scale * ( x * this.r31 + y * this.r32 + z * this.r33 ) + this.translationZ;
		x = xNew;
		y = yNew;
		z = zNew;
	}

	/// <summary>
	/// Fills one row of partial derivatives for each modelled coordinate of each point.
	/// ApplyCorrections reads the solution back in the order scale, rotationX, rotationY,
	/// rotationZ, then the translations, so the columns written here must keep that order.
	/// </summary>
	private void FillDesignMatrix( ref MIRITIA.Core.Matrix.GeneralMatrix designMatrix )
	{
		for( int i = ResourceIds.GetInt( 317545 ); i < this.pointCount; i += ( ResourceIds.GetInt( 317733 ) ) )
		{
			double x = this.localPoints[i].X;
			double y = this.localPoints[i].Y;
			double h = this.sourcePoints[i].GpsPosition.Height;
			int row = i * ( ResourceIds.GetInt( 317549 ) );
			// Derivative of the X model with respect to scale, which is the rotated vector before
			// scaling. Derivatives that do not depend on the current parameters are fixed values
			// read from ResourceIds.
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317553 ) ), ( this.r11 * x + this.r12 * y + this.r13 * h ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317557 ) ), ( ResourceIds.GetDouble( 317561 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317569 ) ), ( this.scale * ( -System.Math.Sin( this.rotationY ) * System.Math.Cos( this.rotationZ ) * x + System.Math.Sin( this.rotationY ) * System.Math.Sin( this.rotationZ ) * y + System.Math.Cos( this.rotationY ) * h ) ) );
			// Derivative of the X model with respect to rotationZ. Differentiating r11*x + r12*y
			// by the Z angle gives r12*x - r11*y.
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317573 ) ), ( this.scale * ( this.r12 * x - this.r11 * y ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317577 ) ), ( ResourceIds.GetDouble( 317581 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317589 ) ), ( ResourceIds.GetDouble( 317593 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317601 ) ), ( ResourceIds.GetDouble( 317605 ) ) );
			row = i * ( ResourceIds.GetInt( 317613 ) ) + ( ResourceIds.GetInt( 317617 ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317621 ) ), ( this.r21 * x + this.r22 * y + this.r23 * h ) );
			// Derivative of the Y model with respect to rotationX. Differentiating row two of
			// Rx*Ry*Rz by the X angle gives minus row three, hence the negated r31..r33 terms.
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317625 ) ), ( -this.scale * ( this.r31 * x + this.r32 * y + this.r33 * h ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317629 ) ), ( this.scale * ( System.Math.Sin( this.rotationX ) * System.Math.Cos( this.rotationY ) * System.Math.Cos( this.rotationZ ) * x - System.Math.Sin( this.rotationX ) * System.Math.Cos( this.rotationY ) * System.Math.Sin( this.rotationZ ) * y + System.Math.Sin( this.rotationX ) * System.Math.Sin( this.rotationY ) * h ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317633 ) ), ( this.scale * ( this.r22 * x - this.r21 * y ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317637 ) ), ( ResourceIds.GetDouble( 317641 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317649 ) ), ( ResourceIds.GetDouble( 317653 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317661 ) ), ( ResourceIds.GetDouble( 317665 ) ) );
			row = i * ( ResourceIds.GetInt( 317673 ) ) + ( ResourceIds.GetInt( 317677 ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317681 ) ), ( this.r31 * x + this.r32 * y + this.r33 * h ) );
			// Derivative of the Z model with respect to rotationX. Differentiating row three by
			// the X angle gives row two, hence the r21..r23 terms.
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317685 ) ), ( this.scale * ( this.r21 * x + this.r22 * y + this.r23 * h ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317689 ) ), ( this.scale * ( -System.Math.Cos( this.rotationX ) * System.Math.Cos( this.rotationY ) * System.Math.Cos( this.rotationZ ) * x + System.Math.Cos( this.rotationX ) * System.Math.Cos( this.rotationY ) * System.Math.Sin( this.rotationZ ) * y - System.Math.Cos( this.rotationX ) * System.Math.Sin( this.rotationY ) * h ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317693 ) ), ( this.scale * ( this.r32 * x - this.r31 * y ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317697 ) ), ( ResourceIds.GetDouble( 317701 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317709 ) ), ( ResourceIds.GetDouble( 317713 ) ) );
			designMatrix.SetElement( row, ( ResourceIds.GetInt( 317721 ) ), ( ResourceIds.GetDouble( 317725 ) ) );
		}
	}

	/// <summary>
	/// Writes observed minus computed for each coordinate, using the same row layout as
	/// FillDesignMatrix. Because of this sign, the solved Delta is added to the parameters in
	/// ApplyCorrections rather than subtracted.
	/// </summary>
	private void FillMisclosureVector( ref MIRITIA.Core.Matrix.GeneralMatrix misclosure )
	{
		for( int i = ResourceIds.GetInt( 317737 ); i < this.pointCount; i += ( ResourceIds.GetInt( 317773 ) ) )
		{
			double x = this.localPoints[i].X;
			double y = this.localPoints[i].Y;
			double h = this.sourcePoints[i].GpsPosition.Height;
			double targetX = this.sourcePoints[i].CartesianPosition.X;
			double targetY = this.sourcePoints[i].CartesianPosition.Y;
			// The target Z is read through Value, and every target height feeds the fit.
			double targetZ = ( this.sourcePoints[i].CartesianPosition.Z ).Value;
			int row = i * ( ResourceIds.GetInt( 317741 ) );
			misclosure.SetElement( row, ( ResourceIds.GetInt( 317745 ) ), ( targetX - ( this.scale * ( this.r11 * x + this.r12 * y + this.r13 * h ) + this.translationX ) ) );
			row = i * ( ResourceIds.GetInt( 317749 ) ) + ( ResourceIds.GetInt( 317753 ) );
			misclosure.SetElement( row, ( ResourceIds.GetInt( 317757 ) ), ( targetY - ( this.scale * ( this.r21 * x + this.r22 * y + this.r23 * h ) + this.translationY ) ) );
			row = i * ( ResourceIds.GetInt( 317761 ) ) + ( ResourceIds.GetInt( 317765 ) );
			misclosure.SetElement( row, ( ResourceIds.GetInt( 317769 ) ), ( targetZ - ( this.scale * ( this.r31 * x + this.r32 * y + this.r33 * h ) + this.translationZ ) ) );
		}
	}

	/// <summary>
	/// Adds each correction to its parameter, then rebuilds the rotation matrix so the next design
	/// matrix and misclosure use the updated angles.
	/// </summary>
	private void ApplyCorrections( MIRITIA.Core.Matrix.GeneralMatrix corrections )
	{
		this.scale += corrections.GetElement( ( ResourceIds.GetInt( 317777 ) ), ( ResourceIds.GetInt( 317781 ) ) );
		this.rotationX += corrections.GetElement( ( ResourceIds.GetInt( 317785 ) ), ( ResourceIds.GetInt( 317789 ) ) );
		this.rotationY += corrections.GetElement( ( ResourceIds.GetInt( 317793 ) ), ( ResourceIds.GetInt( 317797 ) ) );
		this.rotationZ += corrections.GetElement( ( ResourceIds.GetInt( 317801 ) ), ( ResourceIds.GetInt( 317805 ) ) );
		this.translationX += corrections.GetElement( ( ResourceIds.GetInt( 317809 ) ), ( ResourceIds.GetInt( 317813 ) ) );
		this.translationY += corrections.GetElement( ( ResourceIds.GetInt( 317817 ) ), ( ResourceIds.GetInt( 317821 ) ) );
		this.translationZ += corrections.GetElement( ( ResourceIds.GetInt( 317825 ) ), ( ResourceIds.GetInt( 317829 ) ) );
		this.UpdateRotationMatrix();
	}

	/// <summary>
	/// Reports convergence only when every correction is smaller in magnitude than the threshold
	/// from ResourceIds. The first one at or above the threshold ends the check.
	/// </summary>
	private bool HasConverged( MIRITIA.Core.Matrix.GeneralMatrix corrections )
	{
		bool converged = ( ResourceIds.GetInt( 317833 ) != 0 );
		for( int i = ResourceIds.GetInt( 317837 ); i < corrections.RowDimension; i += ( ResourceIds.GetInt( 317857 ) ) )
		{
			if( System.Math.Abs( corrections.GetElement( i, ( ResourceIds.GetInt( 317841 ) ) ) ) >= ( ResourceIds.GetDouble( 317845 ) ) )
			{
				converged = ( ResourceIds.GetInt( 317853 ) != 0 );
				break;
			}
		}
		return converged;
	}

	/// <summary>
	/// Computes starting values. Scale is the average ratio of target distance to local distance
	/// over every pair of points. Rotations start from fixed values, and only the Z rotation is
	/// estimated. Translation is the mean of the offset left after applying scale and rotation.
	/// </summary>
	private void ComputeApproximateParameters()
	{
		int n = ResourceIds.GetInt( 317861 );
		double ratioSum = ResourceIds.GetDouble( 317865 );
		for( int i1 = ResourceIds.GetInt( 317873 ); i1 < this.pointCount; i1 += ( ResourceIds.GetInt( 317889 ) ) )
		{
			for( int i2 = i1 + ( ResourceIds.GetInt( 317877 ) ); i2 < this.pointCount; i2 += ( ResourceIds.GetInt( 317885 ) ) )
			{
				// Each pair is compared in 3D, using target Cartesian positions on one side and
				// local X/Y with GPS height on the other. Two coincident local points would give a
				// zero divisor in the ratio.
				double dXj = MIRITIA.Core.Maths.Distance3D( this.sourcePoints[i1].CartesianPosition, this.sourcePoints[i2].CartesianPosition );
				double dXtj = MIRITIA.Core.Maths.Distance3D( this.localPoints[i1].X, this.localPoints[i1].Y, this.sourcePoints[i1].GpsPosition.Height, this.localPoints[i2].X, this.localPoints[i2].Y, this.sourcePoints[i2].GpsPosition.Height );
				ratioSum += dXj / dXtj;
				n += ( ResourceIds.GetInt( 317881 ) );
			}
		}
		this.scale = ratioSum / n;
		this.rotationX = ( ResourceIds.GetDouble( 317893 ) );
		this.rotationY = ( ResourceIds.GetDouble( 317901 ) );
		this.rotationZ = ( ResourceIds.GetDouble( 317909 ) );
		// Looks for the first consecutive pair whose local and target Y values both differ by more
		// than their thresholds, so that the bearing difference is not taken from a
		// near-degenerate segment.
		for( int i = ResourceIds.GetInt( 317917 ); i < this.pointCount - ( ResourceIds.GetInt( 317965 ) ); i += ( ResourceIds.GetInt( 317961 ) ) )
		{
			if( System.Math.Abs( this.localPoints[i + ( ResourceIds.GetInt( 317921 ) )].Y - this.localPoints[i].Y ) > ResourceIds.GetDouble( 317925 ) )
			{
				if( System.Math.Abs( this.sourcePoints[i + ( ResourceIds.GetInt( 317933 ) )].CartesianPosition.Y - this.sourcePoints[i].CartesianPosition.Y ) >= ( ResourceIds.GetDouble( 317937 ) ) )
				{
					// The Z rotation is the target bearing minus the local bearing. Example: local
					// vector (1,0) has bearing 0 and target vector (0,1) has bearing pi/2, which
					// gives pi/2.
					this.rotationZ = System.Math.Atan2( this.sourcePoints[i + ( ResourceIds.GetInt( 317945 ) )].CartesianPosition.Y - this.sourcePoints[i].CartesianPosition.Y, this.sourcePoints[i + ( ResourceIds.GetInt( 317949 ) )].CartesianPosition.X - this.sourcePoints[i].CartesianPosition.X ) - System.Math.Atan2( this.localPoints[i + ( ResourceIds.GetInt( 317953 ) )].Y - this.localPoints[i].Y, this.localPoints[i + ( ResourceIds.GetInt( 317957 ) )].X - this.localPoints[i].X );
					break;
				}
			}
		}
		// The matrix must be current before the translation loop below, because that loop uses the
		// new scale and angles.
		this.UpdateRotationMatrix();
		int c = ResourceIds.GetInt( 317969 );
		this.translationX = ResourceIds.GetDouble( 317973 );
		this.translationY = ResourceIds.GetDouble( 317981 );
		this.translationZ = ResourceIds.GetDouble( 317989 );
		for( int i2 = ResourceIds.GetInt( 317997 ); i2 < this.pointCount; i2 += ( ResourceIds.GetInt( 318005 ) ) )
		{
			this.translationX += this.sourcePoints[i2].CartesianPosition.X - this.scale * ( this.r11 * this.localPoints[i2].X + this.r12 * this.localPoints[i2].Y + this.r13 * this.sourcePoints[i2].GpsPosition.Height );
			this.translationY += this.sourcePoints[i2].CartesianPosition.Y - this.scale * ( this.r21 * this.localPoints[i2].X + this.r22 * this.localPoints[i2].Y + this.r23 * this.sourcePoints[i2].GpsPosition.Height );
			this.translationZ += ( this.sourcePoints[i2].CartesianPosition.Z ).Value - this.scale * ( this.r31 * this.localPoints[i2].X + this.r32 * this.localPoints[i2].Y + this.r33 * this.sourcePoints[i2].GpsPosition.Height );
			c += ResourceIds.GetInt( 318001 );
		}
		// Divides the summed offsets by the point counter to give the mean translation.
		this.translationX /= c;
		this.translationY /= c;
		this.translationZ /= c;
	}

	/// <summary>
	/// Builds R = Rx(rotationX) * Ry(rotationY) * Rz(rotationZ). With all three angles zero, the
	/// cosines are 1 and the sines are 0, so R is the identity.
	/// </summary>
	private void UpdateRotationMatrix()
	{
		this.r11 = System.Math.Cos( this.rotationY ) * System.Math.Cos( this.rotationZ );
		this.r21 = System.Math.Sin( this.rotationX ) * System.Math.Sin( this.rotationY ) * System.Math.Cos( this.rotationZ ) + System.Math.Cos( this.rotationX ) * System.Math.Sin( this.rotationZ );
		this.r31 = -System.Math.Cos( this.rotationX ) * System.Math.Sin( this.rotationY ) * System.Math.Cos( this.rotationZ ) + System.Math.Sin( this.rotationX ) * System.Math.Sin( this.rotationZ );
		this.r12 = -System.Math.Cos( this.rotationY ) * System.Math.Sin( this.rotationZ );
		this.r22 = -System.Math.Sin( this.rotationX ) * System.Math.Sin( this.rotationY ) * System.Math.Sin( this.rotationZ ) + System.Math.Cos( this.rotationX ) * System.Math.Cos( this.rotationZ );
		this.r32 = System.Math.Cos( this.rotationX ) * System.Math.Sin( this.rotationY ) * System.Math.Sin( this.rotationZ ) + System.Math.Sin( this.rotationX ) * System.Math.Cos( this.rotationZ );
		this.r13 = System.Math.Sin( this.rotationY );
		this.r23 = -System.Math.Sin( this.rotationX ) * System.Math.Cos( this.rotationY );
		this.r33 = System.Math.Cos( this.rotationX ) * System.Math.Cos( this.rotationY );
	}

	/// <summary>
	/// After convergence, stores on each source point the horizontal distance between its
	/// transformed and target position as Accuracy, and the absolute height difference as
	/// Uncertainty.
	/// </summary>
	private void ComputeResiduals()
	{
		this.UpdateRotationMatrix();
		for( int i = ResourceIds.GetInt( 318009 ); i < this.pointCount; i += ( ResourceIds.GetInt( 318013 ) ) )
		{
			double dX = this.scale * ( this.r11 * this.localPoints[i].X + this.r12 * this.localPoints[i].Y + this.r13 * this.sourcePoints[i].GpsPosition.Height ) + this.translationX;
			double dY = this.scale * ( this.r21 * this.localPoints[i].X + this.r22 * this.localPoints[i].Y + this.r23 * this.sourcePoints[i].GpsPosition.Height ) + this.translationY;
			double dZ = this.scale * ( this.r31 * this.localPoints[i].X + this.r32 * this.localPoints[i].Y + this.r33 * this.sourcePoints[i].GpsPosition.Height ) + this.translationZ;
			this.sourcePoints[i].Accuracy = MIRITIA.Core.Maths.Distance2D( dX, dY, this.sourcePoints[i].CartesianPosition.X, this.sourcePoints[i].CartesianPosition.Y );
			this.sourcePoints[i].Uncertainty = System.Math.Abs( dZ - ( this.sourcePoints[i].CartesianPosition.Z ).Value );
		}
	}

	/// <summary>
	/// Converts latitude, longitude and height to fitted local coordinates. The outputs keep their
	/// initial values when isValid is false. It does not refresh the rotation matrix and relies on
	/// the r fields from the last update.
	/// </summary>
	public bool TryToLocal( double latitude, double longitude, double height, out double x, out double y, out double z )
	{
		x = ( ResourceIds.GetDouble( 318017 ) );
		y = ( ResourceIds.GetDouble( 318025 ) );
		z = ( ResourceIds.GetDouble( 318033 ) );
		if( this.isValid )
		{
			double[] angles = new double[ ( ResourceIds.GetInt( 318041 ) ) ];
			// Each angle is scaled by a ratio of two ResourceIds constants before being passed to
			// the projection.
			angles[ResourceIds.GetInt( 318045 )] = longitude * ( ResourceIds.GetDouble( 318049 ) ) / ( ResourceIds.GetDouble( 318057 ) );
			angles[ResourceIds.GetInt( 318065 )] = latitude * ( ResourceIds.GetDouble( 318069 ) ) / ( ResourceIds.GetDouble( 318077 ) );
			double[] ptIn = angles;
			// The forward projection gives planar coordinates. The height is then added as the
			// third component and the similarity transform is applied.
			double[] ptOut = this.forwardTransform.MathTransform.Transform( ptIn );
			x = ptOut[ResourceIds.GetInt( 318085 )];
			y = ptOut[ResourceIds.GetInt( 318089 )];
			x = this.scale * ( ptOut[ResourceIds.GetInt( 318093 )] * this.r11 + ptOut[ResourceIds.GetInt( 318097 )] * this.r12 + height * this.r13 ) + this.translationX;
			y = this.scale * ( ptOut[ResourceIds.GetInt( 318101 )] * this.r21 + ptOut[ResourceIds.GetInt( 318105 )] * this.r22 + height * this.r23 ) + this.translationY;
			z = this.scale * ( ptOut[ResourceIds.GetInt( 318109 )] * this.r31 + ptOut[ResourceIds.GetInt( 318113 )] * this.r32 + height * this.r33 ) + this.translationZ;
			return ( ResourceIds.GetInt( 318117 ) != 0 );
		}
		return ( ResourceIds.GetInt( 318121 ) != 0 );
	}

	/// <summary>
	/// Inverse of TryToLocal. It removes the similarity transform, projects the local X/Y back to
	/// angles, and takes the height directly from the solved local Z. z.Value is used whether or
	/// not its IsValue flag is set.
	/// </summary>
	public bool TryToGeodetic( double x, double y, MIRITIA.Core.XDouble z, out double latitude, out double longitude, out double height )
	{
		latitude = ( ResourceIds.GetDouble( 318125 ) );
		longitude = ( ResourceIds.GetDouble( 318133 ) );
		height = ( ResourceIds.GetDouble( 318141 ) );
		if( this.isValid )
		{
			double localX;
			double localY;
			MIRITIA.Core.XDouble zElev;
			// If the 3x3 solve fails, the outputs keep their initial values and the failure flag
			// is returned.
			if( this.TryRemoveSimilarity( x, y, z, out localX, out localY, out zElev ) )
			{
				double[] coords = new double[ ( ResourceIds.GetInt( 318149 ) ) ];
				coords[ResourceIds.GetInt( 318153 )] = localX;
				coords[ResourceIds.GetInt( 318157 )] = localY;
				double[] ptIn = coords;
				// The inverse projection gives angles, which are then scaled by a ratio of
				// ResourceIds constants.
				double[] ptOut = this.inverseTransform.MathTransform.Transform( ptIn );
				longitude = ptOut[ResourceIds.GetInt( 318161 )] * ( ResourceIds.GetDouble( 318165 ) ) / ( ResourceIds.GetDouble( 318173 ) );
				latitude = ptOut[ResourceIds.GetInt( 318181 )] * ( ResourceIds.GetDouble( 318185 ) ) / ( ResourceIds.GetDouble( 318193 ) );
				height = zElev.Value;
				return ( ResourceIds.GetInt( 318201 ) != 0 );
			}
		}
		return ( ResourceIds.GetInt( 318205 ) != 0 );
	}

	/// <summary>
	/// Solves (scale * R) * p = target - t for p. A zero scale makes this matrix singular, in which
	/// case Solve's exception sends control to the catch and the outputs keep their initial values.
	/// </summary>
	private bool TryRemoveSimilarity( double x, double y, MIRITIA.Core.XDouble z, out double localX, out double localY, out MIRITIA.Core.XDouble localZ )
	{
		localX = ( ResourceIds.GetDouble( 318209 ) );
		localY = ( ResourceIds.GetDouble( 318217 ) );
		localZ.IsValue = ( ResourceIds.GetInt( 318225 ) != 0 );
		localZ.Value = ( ResourceIds.GetDouble( 318229 ) );
		bool solved;
		// B is scale times the rotation matrix, with entries laid out in the same row and column
		// order as TransformPoint uses.
		MIRITIA.Core.Matrix.GeneralMatrix B = new MIRITIA.Core.Matrix.GeneralMatrix( ( ResourceIds.GetInt( 318237 ) ), ( ResourceIds.GetInt( 318241 ) ) );
		B.SetElement( ( ResourceIds.GetInt( 318245 ) ), ( ResourceIds.GetInt( 318249 ) ), this.scale * this.r11 );
		B.SetElement( ( ResourceIds.GetInt( 318253 ) ), ( ResourceIds.GetInt( 318257 ) ), this.scale * this.r12 );
		B.SetElement( ( ResourceIds.GetInt( 318261 ) ), ( ResourceIds.GetInt( 318265 ) ), this.scale * this.r13 );
		B.SetElement( ( ResourceIds.GetInt( 318269 ) ), ( ResourceIds.GetInt( 318273 ) ), this.scale * this.r21 );
		B.SetElement( ( ResourceIds.GetInt( 318277 ) ), ( ResourceIds.GetInt( 318281 ) ), this.scale * this.r22 );
		B.SetElement( ( ResourceIds.GetInt( 318285 ) ), ( ResourceIds.GetInt( 318289 ) ), this.scale * this.r23 );
		B.SetElement( ( ResourceIds.GetInt( 318293 ) ), ( ResourceIds.GetInt( 318297 ) ), this.scale * this.r31 );
		B.SetElement( ( ResourceIds.GetInt( 318301 ) ), ( ResourceIds.GetInt( 318305 ) ), this.scale * this.r32 );
		B.SetElement( ( ResourceIds.GetInt( 318309 ) ), ( ResourceIds.GetInt( 318313 ) ), this.scale * this.r33 );
		// N is the input point with the translation removed.
		MIRITIA.Core.Matrix.GeneralMatrix N = new MIRITIA.Core.Matrix.GeneralMatrix( ( ResourceIds.GetInt( 318317 ) ), ( ResourceIds.GetInt( 318321 ) ) );
		N.SetElement( ( ResourceIds.GetInt( 318325 ) ), ( ResourceIds.GetInt( 318329 ) ), x - this.translationX );
		N.SetElement( ( ResourceIds.GetInt( 318333 ) ), ( ResourceIds.GetInt( 318337 ) ), y - this.translationY );
		N.SetElement( ( ResourceIds.GetInt( 318341 ) ), ( ResourceIds.GetInt( 318345 ) ), ( z.Value - this.translationZ ) );
		try
		{
			MIRITIA.Core.Matrix.GeneralMatrix P = B.Solve( N );
			localX = P.GetElement( ( ResourceIds.GetInt( 318349 ) ), ( ResourceIds.GetInt( 318353 ) ) );
			localY = P.GetElement( ( ResourceIds.GetInt( 318357 ) ), ( ResourceIds.GetInt( 318361 ) ) );
			localZ.Value = P.GetElement( ( ResourceIds.GetInt( 318365 ) ), ( ResourceIds.GetInt( 318369 ) ) );
			localZ.IsValue = ( ResourceIds.GetInt( 318373 ) != 0 );
			solved = ( ResourceIds.GetInt( 318377 ) != 0 );
		}
		catch
		{
			// Any exception from Solve or GetElement ends here. localZ keeps the IsValue and Value
			// set at the start of the method.
			solved = ( ResourceIds.GetInt( 318381 ) != 0 );
		}
		return solved;
	}

	/// <summary>
	/// Measures the bearing, in the local grid, of a short step in latitude from a reference point.
	/// It does this by transforming that point and a second point shifted in latitude. A fallback
	/// value is returned when there are not enough points.
	/// </summary>
	public double RotationAzimuth
	{
		get
		{
			if( this.pointCount > ( ResourceIds.GetInt( 318385 ) ) )
			{
				double x1;
				double y1;
				double z1Elev;
				// The success flags of both TryToLocal calls are ignored. If the model is not
				// valid, both points come back with the initial outputs.
				this.TryToLocal( this.sourcePoints[ResourceIds.GetInt( 318389 )].GpsPosition.Latitude, this.sourcePoints[ResourceIds.GetInt( 318393 )].GpsPosition.Longitude, this.sourcePoints[ResourceIds.GetInt( 318397 )].GpsPosition.Height, out x1, out y1, out z1Elev );
				double x2;
				double y2;
				double z2;
				this.TryToLocal( this.sourcePoints[ResourceIds.GetInt( 318401 )].GpsPosition.Latitude + ( ResourceIds.GetDouble( 318405 ) ), this.sourcePoints[ResourceIds.GetInt( 318413 )].GpsPosition.Longitude, this.sourcePoints[ResourceIds.GetInt( 318417 )].GpsPosition.Height, out x2, out y2, out z2 );
				double xv;
				double yv;
				double zv;
				double modv;
				double dist;
				// Versore gives the direction of the vector from the first transformed point to
				// the second, and Versore2Azimut turns that direction into the azimuth that is
				// returned.
				MIRITIA.Core.Maths.Versore( x1, y1, x2, y2, out xv, out yv, out zv, out modv, out dist );
				double azimutz = MIRITIA.Core.Maths.Versore2Azimut( xv, yv );
				return( ( azimutz ) );
			}
			return( ResourceIds.GetDouble( 318421 ) );
		}
	}

	/// <summary>
	/// Copies out the current parameters: the translation, the three rotation angles and the scale.
	/// They may be reset values if no fit has succeeded.
	/// </summary>
	public bool GetParameters( out double dx, out double dy, out double dz, out double omega, out double phi, out double kappa, out double scaleFactor )
	{
		dx = this.translationX;
		dy = this.translationY;
		dz = this.translationZ;
		omega = this.rotationX;
		phi = this.rotationY;
		kappa = this.rotationZ;
		scaleFactor = this.scale;
		return ( ResourceIds.GetInt( 318429 ) != 0 );
	}
}
}
