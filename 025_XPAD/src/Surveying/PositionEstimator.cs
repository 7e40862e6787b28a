/*
 * Estimates a seven-parameter similarity transform (scale, three rotation angles, three
 * translations) that maps the source coordinates of common points onto their target coordinates.
 * Solve first seeds the parameters from two points in ComputeInitialValues. It then repeats a
 * linearised least-squares step: BuildDesignMatrix and BuildMisclosureVector fill matrices, the
 * normal equations give a correction vector, and ApplyCorrections adds it until CheckConvergence
 * accepts it. The angles, scale and translations live in fields shared by every method, with the
 * rotation matrix cached in r11..r33, so ComputeRotationMatrix must run after any angle change.
 * Callers add points, call Solve, and then use ApplyTransform or GetTransform, or they set
 * parameters directly through SetTransform.
 */
using System;
using System.Collections.Generic;

using MIRITIA.Core.Matrix;

namespace Surveying
{
	/// <summary>
	/// Helmert tools for common points (local and global coordinates)
	/// </summary>
	public class PositionEstimator
	{
		public const int Slot0 = 0;
		public const int Slot1 = 1;
		public const int Slot2 = 2;
		public const int Slot3 = 3;
		public const int Slot4 = 4;
		public const int Slot5 = 5;
		public const int Slot6 = 6;

		private const int MaxIterations = 50;
		private const double Tolerance = 1e-05;

		/// <summary>
		/// The common points
		/// </summary>
		private List<ControlPoint> points;

		/// <summary>
		/// Rotation matrix elements
		/// </summary>
		private double r11;
		/// <summary>
		/// Element rXY is row X, column Y of the rotation matrix; ApplyTransform, the design matrix
		/// and the misclosures all read these cached values, so they reflect only the angles last
		/// passed to ComputeRotationMatrix.
		/// </summary>
		private double r21;
		private double r31;
		private double r12;
		private double r22;
		private double r32;
		private double r13;
		private double r23;
		private double r33;

		/// <summary>
		/// Translations
		/// </summary>
		private double translationX;
		/// <summary>
		/// With scale and the rotation these form target = scale * R * source + translation, the
		/// model evaluated in ApplyTransform and BuildMisclosureVector.
		/// </summary>
		private double translationY;
		private double translationZ;

		/// <summary>
		/// Rotation angles
		/// </summary>
		private double omega;
		/// <summary>
		/// Angles go straight into Math.Sin and Math.Cos, so they are in radians.
		/// </summary>
		private double phi;
		private double kappa;

		/// <summary>
		/// Scale factor
		/// </summary>
		private double scale;

		/// <summary>
		/// converged is rewritten from a ResourceIds value by Init2, AddObservation, Solve and
		/// SetTransform and is read through IsConverged; enabled makes Solve and
		/// ComputeInitialValues replace the estimated scale with a value from ResourceIds.
		/// </summary>
		private bool converged;
		private bool enabled;

		public PositionEstimator()
		{
			points = new List<ControlPoint>();
			// The starting enabled state comes from ResourceIds; IsEnabled can change it before
			// Solve.
			enabled = ResourceIds.GetInt(315429) != 0;
			Init2();
		}

		/// <summary>
		/// Remove all the common points
		/// </summary>
		public void Init2()
		{
			// Only the point list is cleared; the stored parameters stay, so ApplyTransform keeps
			// using the last solved or preset transform until Solve or SetTransform replaces it.
			points.Clear();
			converged = ResourceIds.GetInt(314613) != 0;
		}

		/// <summary>
		/// Add a common point
		/// </summary>
		/// <param name="iPID"></param>
		/// <param name="dSourceX"></param>
		/// <param name="dSourceY"></param>
		/// <param name="dSourceZ"></param>
		/// <param name="dTargetX"></param>
		/// <param name="dTargetY"></param>
		/// <param name="dTargetZ"></param>
		/// <param name="dAccuracy"></param>
		public void AddObservation(int iPID,
								   double dSourceX, double dSourceY, double dSourceZ,
								   double dTargetX, double dTargetY, double dTargetZ, double dAccuracy)
		{
			ControlPoint point = new ControlPoint(iPID,
												  dSourceX, dSourceY, dSourceZ,
												  dTargetX, dTargetY, dTargetZ, dAccuracy);
			// Points are appended with no check on iPID, so adding the same id twice contributes
			// two sets of equations.
			points.Add(point);
			// Any change to the point set rewrites the converged flag from ResourceIds.
			converged = ResourceIds.GetInt(314617) != 0;
		}

		/// <summary>
		/// Add a common point with the default accuracy
		/// </summary>
		/// <param name="iPID"></param>
		/// <param name="dSourceX"></param>
		/// <param name="dSourceY"></param>
		/// <param name="dSourceZ"></param>
		/// <param name="dTargetX"></param>
		/// <param name="dTargetY"></param>
		/// <param name="dTargetZ"></param>
		public void AddObservation(int iPID,
								   double dSourceX, double dSourceY, double dSourceZ,
								   double dTargetX, double dTargetY, double dTargetZ)
		{
			// The accuracy used here is read from ResourceIds, so these points get the same weight
			// as any other point with that accuracy when weighting is on.
			ControlPoint point = new ControlPoint(iPID,
												  dSourceX, dSourceY, dSourceZ,
												  dTargetX, dTargetY, dTargetZ, ResourceIds.GetDouble(314621));
			points.Add(point);
			converged = ResourceIds.GetInt(314629) != 0;
		}

		/// <summary>
		/// Calculates the transformation by iterative least squares
		/// </summary>
		/// <param name="bUseWeights">Weight the observations by their accuracy</param>
		/// <param name="iIterations">Number of iterations done</param>
		/// <returns>The result code</returns>
		public int Solve(bool bUseWeights, out int iIterations)
		{
			// All seven parameters, the return code and the iteration counter restart from
			// ResourceIds values, so a solve that fails or runs out of iterations leaves those
			// values and not the previous solution.
			int iRetCode = ResourceIds.GetInt(314633);
			iIterations = ResourceIds.GetInt(314637);
			translationX = ResourceIds.GetDouble(314641);
			translationY = ResourceIds.GetDouble(314649);
			translationZ = ResourceIds.GetDouble(314657);
			omega = ResourceIds.GetDouble(314665);
			phi = ResourceIds.GetDouble(314673);
			kappa = ResourceIds.GetDouble(314681);
			scale = ResourceIds.GetDouble(314689);
			converged = ResourceIds.GetInt(314697) != 0;
			// With fewer points than a minimum read from ResourceIds, no adjustment is done and a
			// separate code is returned.
			if (points.Count >= ResourceIds.GetInt(314701))
			{
				// When it succeeds, this sets kappa, scale and translations from two points and
				// fills the rotation matrix that the first design matrix reads.
				ComputeInitialValues();
				// Design matrix and misclosure vector are sized from the point count times
				// per-point counts read from ResourceIds; they are allocated once and overwritten
				// on every pass.
				GeneralMatrix design = new GeneralMatrix(points.Count * ResourceIds.GetInt(314705), ResourceIds.GetInt(314709));
				GeneralMatrix misclosure = new GeneralMatrix(points.Count * ResourceIds.GetInt(314713), ResourceIds.GetInt(314717));
				GeneralMatrix transposed, normal, correction;
				GeneralMatrix weights = null;
				if (bUseWeights)
				{
					weights = new GeneralMatrix(points.Count * ResourceIds.GetInt(314721), points.Count * ResourceIds.GetInt(314725), ResourceIds.GetDouble(314729));
					// A failed weight build switches the rest of this solve to the unweighted
					// normal equations.
					bUseWeights = BuildWeightMatrix(weights);
				}
				// Each pass is one linearised step; its bounds and stride come from ResourceIds.
				for (int iter = ResourceIds.GetInt(314737); iter < ResourceIds.GetInt(314777); iter += ResourceIds.GetInt(314773))
				{
					iIterations = iIterations + ResourceIds.GetInt(314741);
					if (BuildDesignMatrix(design))
					{
						if (BuildMisclosureVector(misclosure))
						{
							transposed = design.Transpose();
							if (bUseWeights)
							{
								normal = transposed.Multiply(weights).Multiply(design);
							}
							else
							{
								normal = transposed.Multiply(design);
							}
							// The correction is (AᵀPA)⁻¹AᵀPl with weights P, or (AᵀA)⁻¹Aᵀl without
							// them: the least-squares solution of design × correction ≈
							// misclosure.
							correction = normal.Inverse().Multiply(transposed);
							if (bUseWeights)
							{
								correction = correction.Multiply(weights);
							}
							correction = correction.Multiply(misclosure);
							// A correction that is not yet small enough is applied and the loop
							// repeats; if the loop bound is reached first, iRetCode and converged
							// keep their starting values.
							if (!CheckConvergence(correction))
							{
								ApplyCorrections(correction);
								continue;
							}
							// On convergence the last, small correction is not applied; the
							// counter is adjusted and the success code and converged flag are set
							// from ResourceIds.
							iIterations = iIterations - ResourceIds.GetInt(314745);
							iRetCode = ResourceIds.GetInt(314749);
							converged = ResourceIds.GetInt(314753) != 0;
							// With enabled set, the converged solution's scale is overwritten with
							// a fixed value from ResourceIds.
							if (!enabled)
							{
								break;
							}
							scale = ResourceIds.GetDouble(314757);
							break;
						}
						// This code and the one below are returned when BuildMisclosureVector or
						// BuildDesignMatrix reports failure; both results come only from
						// ResourceIds.
						iRetCode = ResourceIds.GetInt(314765);
						break;
					}
					iRetCode = ResourceIds.GetInt(314769);
					break;
				}
			}
			else
			{
				iRetCode = ResourceIds.GetInt(314781);
			}
			return iRetCode;
		}

		/// <summary>
		/// Keep the scale factor fixed
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		/// <summary>
		/// True if the transformation has been calculated
		/// </summary>
		public bool IsConverged
		{
			get
			{
				return converged;
			}
		}

		/// <summary>
		/// Transform a point with the calculated parameters
		/// </summary>
		/// <param name="dX">X value to convert</param>
		/// <param name="dY">Y value to convert</param>
		/// <param name="dZ">Z value to convert</param>
		public void ApplyTransform(ref double dX, ref double dY, ref double dZ)
		{
			// The rotation is rebuilt from the stored angles on each call. Example: scale 2, all
			// angles 0 (identity matrix) and translation (10, 0, 0) map (1, 2, 3) to (12, 4, 6).
			ComputeRotationMatrix(omega, phi, kappa);
			double dResX = scale * (dX * r11 + dY * r12 + dZ * r13) + translationX;
			double dResY = scale * (dX * r21 + dY * r22 + dZ * r23) + translationY;
			double dResZ = scale * (dX * r31 + dY * r32 + dZ * r33) + translationZ;
			// Results are held in temporaries until all three are computed, because each formula
			// reads the original dX, dY and dZ.
			dX = dResX;
			dY = dResY;
			dZ = dResZ;
		}

		/// <summary>
		/// Fill the weight matrix from the accuracy of the points
		/// </summary>
		/// <param name="weights">The weight matrix</param>
		/// <returns>False if a point has no usable accuracy</returns>
		private bool BuildWeightMatrix(GeneralMatrix weights)
		{
			bool bRetVal = ResourceIds.GetInt(314785) != 0;
			ControlPoint point;
			int iPoint = ResourceIds.GetInt(314789);
			int iRow = ResourceIds.GetInt(314793);
			// Each point owns a block of consecutive diagonal entries; iPoint and iRow advance by
			// separate ResourceIds steps that must stay in step with the design matrix row layout.
			while (iRow < points.Count * ResourceIds.GetInt(314897))
			{
				point = points[iPoint];
				// Weight is a constant over accuracy squared, so halving a point's accuracy figure
				// makes its weight four times larger; an accuracy at or below the threshold gets a
				// fixed weight and changes the return flag.
				if (point.Accuracy > ResourceIds.GetDouble(314797))
				{
					weights.SetElement(iRow, iRow, ResourceIds.GetDouble(314805) / (point.Accuracy * point.Accuracy));
					weights.SetElement(iRow + ResourceIds.GetInt(314813), iRow + ResourceIds.GetInt(314817), ResourceIds.GetDouble(314821) / (point.Accuracy * point.Accuracy));
					weights.SetElement(iRow + ResourceIds.GetInt(314829), iRow + ResourceIds.GetInt(314833), ResourceIds.GetDouble(314837) / (point.Accuracy * point.Accuracy));
				}
				else
				{
					weights.SetElement(iRow, iRow, ResourceIds.GetDouble(314845));
					weights.SetElement(iRow + ResourceIds.GetInt(314853), iRow + ResourceIds.GetInt(314857), ResourceIds.GetDouble(314861));
					weights.SetElement(iRow + ResourceIds.GetInt(314869), iRow + ResourceIds.GetInt(314873), ResourceIds.GetDouble(314877));
					bRetVal = ResourceIds.GetInt(314885) != 0;
				}
				iPoint += ResourceIds.GetInt(314889);
				iRow += ResourceIds.GetInt(314893);
			}
			return bRetVal;
		}

		/// <summary>
		/// Fill the design matrix with the partial derivatives
		/// </summary>
		/// <param name="design">The design matrix</param>
		/// <returns>True if the matrix has been filled</returns>
		private bool BuildDesignMatrix(GeneralMatrix design)
		{
			int iRow;
			ControlPoint point;
			int iPoint = ResourceIds.GetInt(314901);
			while (iPoint < points.Count)
			{
				point = points[iPoint];
				// Each point fills three rows (X, Y, Z equations); the column of each entry comes
				// from ResourceIds and must match the row order in which ApplyCorrections reads
				// the correction vector.
				iRow = iPoint * ResourceIds.GetInt(314905);
				// This is the X model's derivative with respect to scale, the rotated source
				// point; the next entries use the cached r values, so the rotation matrix must
				// match the current angles.
				design.SetElement(iRow, ResourceIds.GetInt(314909), r11 * point.SourceX + r12 * point.SourceY + r13 * point.SourceZ);
				design.SetElement(iRow, ResourceIds.GetInt(314913), ResourceIds.GetDouble(314917));
				design.SetElement(iRow, ResourceIds.GetInt(314925), scale * (-Math.Sin(phi) * Math.Cos(kappa) * point.SourceX + Math.Sin(phi) * Math.Sin(kappa) * point.SourceY + Math.Cos(phi) * point.SourceZ));
				// Derivative with respect to kappa: d r11/d kappa = −cos phi sin kappa = r12 and d
				// r12/d kappa = −cos phi cos kappa = −r11, giving scale*(r12 X − r11 Y); the entry
				// above is the matching phi derivative.
				design.SetElement(iRow, ResourceIds.GetInt(314929), scale * (r12 * point.SourceX - r11 * point.SourceY));
				design.SetElement(iRow, ResourceIds.GetInt(314933), ResourceIds.GetDouble(314937));
				design.SetElement(iRow, ResourceIds.GetInt(314945), ResourceIds.GetDouble(314949));
				design.SetElement(iRow, ResourceIds.GetInt(314957), ResourceIds.GetDouble(314961));
				iRow = iPoint * ResourceIds.GetInt(314969) + ResourceIds.GetInt(314973);
				design.SetElement(iRow, ResourceIds.GetInt(314977), r21 * point.SourceX + r22 * point.SourceY + r23 * point.SourceZ);
				// Derivative of the Y model with respect to omega, which reduces to minus scale
				// times the rotated Z row.
				design.SetElement(iRow, ResourceIds.GetInt(314981), -scale * (r31 * point.SourceX + r32 * point.SourceY + r33 * point.SourceZ));
				design.SetElement(iRow, ResourceIds.GetInt(314985), scale * (Math.Sin(omega) * Math.Cos(phi) * Math.Cos(kappa) * point.SourceX - Math.Sin(omega) * Math.Cos(phi) * Math.Sin(kappa) * point.SourceY + Math.Sin(omega) * Math.Sin(phi) * point.SourceZ));
				design.SetElement(iRow, ResourceIds.GetInt(314989), scale * (r22 * point.SourceX - r21 * point.SourceY));
				design.SetElement(iRow, ResourceIds.GetInt(314993), ResourceIds.GetDouble(314997));
				design.SetElement(iRow, ResourceIds.GetInt(315005), ResourceIds.GetDouble(315009));
				design.SetElement(iRow, ResourceIds.GetInt(315017), ResourceIds.GetDouble(315021));
				iRow = iPoint * ResourceIds.GetInt(315029) + ResourceIds.GetInt(315033);
				design.SetElement(iRow, ResourceIds.GetInt(315037), r31 * point.SourceX + r32 * point.SourceY + r33 * point.SourceZ);
				// Derivative of the Z model with respect to omega, which reduces to scale times
				// the rotated Y row.
				design.SetElement(iRow, ResourceIds.GetInt(315041), scale * (r21 * point.SourceX + r22 * point.SourceY + r23 * point.SourceZ));
				design.SetElement(iRow, ResourceIds.GetInt(315045), scale * (-Math.Cos(omega) * Math.Cos(phi) * Math.Cos(kappa) * point.SourceX + Math.Cos(omega) * Math.Cos(phi) * Math.Sin(kappa) * point.SourceY - Math.Cos(omega) * Math.Sin(phi) * point.SourceZ));
				design.SetElement(iRow, ResourceIds.GetInt(315049), scale * (r32 * point.SourceX - r31 * point.SourceY));
				design.SetElement(iRow, ResourceIds.GetInt(315053), ResourceIds.GetDouble(315057));
				design.SetElement(iRow, ResourceIds.GetInt(315065), ResourceIds.GetDouble(315069));
				design.SetElement(iRow, ResourceIds.GetInt(315077), ResourceIds.GetDouble(315081));
				iPoint += ResourceIds.GetInt(315089);
			}
			// The return value comes only from ResourceIds.
			return ResourceIds.GetInt(315093) != 0;
		}

		/// <summary>
		/// Fill the misclosure vector (observed - computed)
		/// </summary>
		/// <param name="misclosure">The misclosure vector</param>
		/// <returns>True if the vector has been filled</returns>
		private bool BuildMisclosureVector(GeneralMatrix misclosure)
		{
			int iRow;
			ControlPoint point;
			int iPoint = ResourceIds.GetInt(315097);
			while (iPoint < points.Count)
			{
				point = points[iPoint];
				// Observed minus computed per axis, using the same row layout as the design
				// matrix. Example: target X 12.0 and modelled X 11.9 give 0.1.
				iRow = iPoint * ResourceIds.GetInt(315101);
				misclosure.SetElement(iRow, ResourceIds.GetInt(315105), point.TargetX - (scale * (r11 * point.SourceX + r12 * point.SourceY + r13 * point.SourceZ) + translationX));
				iRow = iPoint * ResourceIds.GetInt(315109) + ResourceIds.GetInt(315113);
				misclosure.SetElement(iRow, ResourceIds.GetInt(315117), point.TargetY - (scale * (r21 * point.SourceX + r22 * point.SourceY + r23 * point.SourceZ) + translationY));
				iRow = iPoint * ResourceIds.GetInt(315121) + ResourceIds.GetInt(315125);
				misclosure.SetElement(iRow, ResourceIds.GetInt(315129), point.TargetZ - (scale * (r31 * point.SourceX + r32 * point.SourceY + r33 * point.SourceZ) + translationZ));
				iPoint += ResourceIds.GetInt(315133);
			}
			return ResourceIds.GetInt(315137) != 0;
		}

		/// <summary>
		/// Add the corrections to the parameters
		/// </summary>
		/// <param name="correction">The correction vector</param>
		private void ApplyCorrections(GeneralMatrix correction)
		{
			// Correction rows read here must line up with the design matrix columns, or a
			// correction would be added to the wrong parameter.
			scale += correction.GetElement(ResourceIds.GetInt(315141), ResourceIds.GetInt(315145));
			omega += correction.GetElement(ResourceIds.GetInt(315149), ResourceIds.GetInt(315153));
			phi += correction.GetElement(ResourceIds.GetInt(315157), ResourceIds.GetInt(315161));
			kappa += correction.GetElement(ResourceIds.GetInt(315165), ResourceIds.GetInt(315169));
			translationX += correction.GetElement(ResourceIds.GetInt(315173), ResourceIds.GetInt(315177));
			translationY += correction.GetElement(ResourceIds.GetInt(315181), ResourceIds.GetInt(315185));
			translationZ += correction.GetElement(ResourceIds.GetInt(315189), ResourceIds.GetInt(315193));
			// Rebuilding the rotation here makes the next design matrix and misclosure use the
			// corrected angles.
			ComputeRotationMatrix(omega, phi, kappa);
		}

		/// <summary>
		/// Check whether all the corrections are below the tolerance
		/// </summary>
		/// <param name="correction">The correction vector</param>
		/// <returns>True if the iteration has converged</returns>
		private bool CheckConvergence(GeneralMatrix correction)
		{
			bool bRetVal = ResourceIds.GetInt(315197) != 0;
			int iRow = ResourceIds.GetInt(315201);
			// The first element whose absolute value reaches one shared threshold stops the scan
			// and marks the step as not converged; scale, angle and translation corrections are
			// all compared against that same threshold.
			while (iRow < correction.RowDimension)
			{
				if (Math.Abs(correction.GetElement(iRow, ResourceIds.GetInt(315205))) >= ResourceIds.GetDouble(315209))
				{
					bRetVal = ResourceIds.GetInt(315217) != 0;
					break;
				}
				iRow += ResourceIds.GetInt(315221);
			}
			return bRetVal;
		}

		/// <summary>
		/// Calculates approximate values of the parameters from two points
		/// </summary>
		/// <returns>True if the approximate values can be calculated</returns>
		private bool ComputeInitialValues()
		{
			bool bRetVal = ResourceIds.GetInt(315225) != 0;
			// Below a minimum point count nothing is estimated, and bRetVal keeps its starting
			// value.
			if (points.Count >= ResourceIds.GetInt(315229))
			{
				// Omega and phi are set from ResourceIds; only kappa is estimated, from directions
				// in the X/Y plane.
				omega = ResourceIds.GetDouble(315233);
				phi = ResourceIds.GetDouble(315241);
				ControlPoint first = points[ResourceIds.GetInt(315249)];
				ControlPoint second = points[ResourceIds.GetInt(315253)];
				// If the chosen pair has nearly equal Y in source or target, another point
				// replaces the second and then the first; if the pair still fails, no parameters
				// are estimated.
				if (Math.Abs(first.SourceY - second.SourceY) <= ResourceIds.GetDouble(315261) || Math.Abs(first.TargetY - second.TargetY) <= ResourceIds.GetDouble(315269))
				{
					second = points[ResourceIds.GetInt(315277)];
				}
				if (Math.Abs(first.SourceY - second.SourceY) <= ResourceIds.GetDouble(315281) || Math.Abs(first.TargetY - second.TargetY) <= ResourceIds.GetDouble(315289))
				{
					first = points[ResourceIds.GetInt(315297)];
				}
				if (Math.Abs(first.SourceY - second.SourceY) <= ResourceIds.GetDouble(315301) || Math.Abs(first.TargetY - second.TargetY) <= ResourceIds.GetDouble(315309))
				{
					bRetVal = ResourceIds.GetInt(315317) != 0;
				}
				else
				{
					// Kappa is the target bearing minus the source bearing. Example: a target
					// direction along +Y (π/2) and a source direction along +X (0) give kappa =
					// π/2.
					kappa = Math.Atan2(second.TargetY - first.TargetY, second.TargetX - first.TargetX) - Math.Atan2(second.SourceY - first.SourceY, second.SourceX - first.SourceX);
					// A difference of two Math.Atan2 results can lie outside a single turn, so it
					// is folded back once by ResourceIds constants.
					if (kappa > ResourceIds.GetDouble(315321))
					{
						kappa -= ResourceIds.GetDouble(315329);
					}
					else if (kappa < ResourceIds.GetDouble(315337))
					{
						kappa += ResourceIds.GetDouble(315345);
					}
					double dTargetDist = Math.Sqrt(Math.Pow(second.TargetX - first.TargetX, ResourceIds.GetDouble(315353)) + Math.Pow(second.TargetY - first.TargetY, ResourceIds.GetDouble(315361)) + Math.Pow(second.TargetZ - first.TargetZ, ResourceIds.GetDouble(315369)));
					// Scale is the ratio of the two point separations, for example 20 over 10
					// gives 2.
					double dSourceDist = Math.Sqrt(Math.Pow(second.SourceX - first.SourceX, ResourceIds.GetDouble(315377)) + Math.Pow(second.SourceY - first.SourceY, ResourceIds.GetDouble(315385)) + Math.Pow(second.SourceZ - first.SourceZ, ResourceIds.GetDouble(315393)));
					// Without this guard, coincident source points would divide by a near-zero
					// distance.
					if (Math.Abs(dSourceDist) <= ResourceIds.GetDouble(315401))
					{
						bRetVal = ResourceIds.GetInt(315409) != 0;
					}
					else
					{
						scale = dTargetDist / dSourceDist;
						if (enabled)
						{
							scale = ResourceIds.GetDouble(315413);
						}
						ComputeRotationMatrix(omega, phi, kappa);
						// Translations are chosen so the first point maps exactly onto its target
						// under the initial rotation and scale.
						translationX = first.TargetX - scale * (r11 * first.SourceX + r12 * first.SourceY + r13 * first.SourceZ);
						translationY = first.TargetY - scale * (r21 * first.SourceX + r22 * first.SourceY + r23 * first.SourceZ);
						translationZ = first.TargetZ - scale * (r31 * first.SourceX + r32 * first.SourceY + r33 * first.SourceZ);
						bRetVal = ResourceIds.GetInt(315421) != 0;
					}
				}
			}
			return bRetVal;
		}

		/// <summary>
		/// Calculates the rotation matrix from the three angles
		/// </summary>
		/// <param name="dOmega">Rotation around X</param>
		/// <param name="dPhi">Rotation around Y</param>
		/// <param name="dKappa">Rotation around Z</param>
		private void ComputeRotationMatrix(double dOmega, double dPhi, double dKappa)
		{
			// These elements equal Rx(omega)·Ry(phi)·Rz(kappa); with all angles zero the matrix is
			// the identity.
			r11 = Math.Cos(dPhi) * Math.Cos(dKappa);
			r21 = Math.Sin(dOmega) * Math.Sin(dPhi) * Math.Cos(dKappa) + Math.Cos(dOmega) * Math.Sin(dKappa);
			r31 = -Math.Cos(dOmega) * Math.Sin(dPhi) * Math.Cos(dKappa) + Math.Sin(dOmega) * Math.Sin(dKappa);
			r12 = -Math.Cos(dPhi) * Math.Sin(dKappa);
			r22 = -Math.Sin(dOmega) * Math.Sin(dPhi) * Math.Sin(dKappa) + Math.Cos(dOmega) * Math.Cos(dKappa);
			r32 = Math.Cos(dOmega) * Math.Sin(dPhi) * Math.Sin(dKappa) + Math.Sin(dOmega) * Math.Cos(dKappa);
			r13 = Math.Sin(dPhi);
			r23 = -Math.Sin(dOmega) * Math.Cos(dPhi);
			r33 = Math.Cos(dOmega) * Math.Cos(dPhi);
		}

		// The traverse adjustment (TraverseCalculator) uses the estimator under these names.
		public void Reset() { Init2(); }
		/// <summary>
		/// Adds the point with the default accuracy read from ResourceIds.
		/// </summary>
		public void SetPointPair(int iPID, double dSourceX, double dSourceY, double dSourceZ, double dTargetX, double dTargetY, double dTargetZ)
		{
			AddObservation(iPID, dSourceX, dSourceY, dSourceZ, dTargetX, dTargetY, dTargetZ);
		}
		public void Transform(ref double dX, ref double dY, ref double dZ) { ApplyTransform(ref dX, ref dY, ref dZ); }
		public void SetPreset(double dTranslationX, double dTranslationY, double dTranslationZ, double dOmega, double dPhi, double dKappa, double dScale)
		{
			SetTransform(dTranslationX, dTranslationY, dTranslationZ, dOmega, dPhi, dKappa, dScale);
		}

		/// <summary>
		/// Get the parameters of the transformation
		/// </summary>
		public void GetTransform(out double dTranslationX, out double dTranslationY, out double dTranslationZ,
								 out double dOmega, out double dPhi, out double dKappa, out double dScale)
		{
			// Returns whatever the fields hold, including the ResourceIds starting values after a
			// Solve that did not converge.
			dTranslationX = translationX;
			dTranslationY = translationY;
			dTranslationZ = translationZ;
			dOmega = omega;
			dPhi = phi;
			dKappa = kappa;
			dScale = scale;
		}

		/// <summary>
		/// Set the parameters of the transformation
		/// </summary>
		public void SetTransform(double dTranslationX, double dTranslationY, double dTranslationZ,
													   double dOmega, double dPhi, double dKappa, double dScale)
		{
			translationX = dTranslationX;
			translationY = dTranslationY;
			translationZ = dTranslationZ;
			omega = dOmega;
			phi = dPhi;
			kappa = dKappa;
			scale = dScale;
			// The rotation is rebuilt immediately, so ApplyTransform and a later design matrix see
			// the new angles.
			ComputeRotationMatrix(omega, phi, kappa);
			// The converged flag is set from ResourceIds rather than by solving.
			converged = ResourceIds.GetInt(315425) != 0;
		}
	}
}
