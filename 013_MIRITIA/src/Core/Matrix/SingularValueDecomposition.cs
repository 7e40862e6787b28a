using System;

namespace MIRITIA.Core.Matrix
{
  /// <summary>
  /// Singular value decomposition A = U*S*V' of an m-by-n GeneralMatrix. Everything is computed
  /// once in the constructor; the accessors only read the stored results.
  /// </summary>
  [Serializable()]
  public class SingularValueDecomposition
  {
    private double[][] U;
    private double[][] V;
    private double[] s;
    private int m;
    private int n;

    /// <summary>
    /// Works on a copy of Arg's array, so the caller's matrix is never modified. flag1 and flag2
    /// are always true, so U and V are always built.
    /// </summary>
    public SingularValueDecomposition(GeneralMatrix Arg)
    {
      double[][] a = Arg.ArrayCopy;
      this.m = Arg.RowDimension;
      this.n = Arg.ColumnDimension;
      int num1 = Math.Min(this.m, this.n);
      // s gets min(m+1, n) entries. When m < n, the extra entry is set to zero further down.
      this.s = new double[Math.Min(this.m + 1, this.n)];
      this.U = new double[this.m][];
      for (int index = 0; index < this.m; ++index)
        this.U[index] = new double[num1];
      this.V = new double[this.n][];
      for (int index = 0; index < this.n; ++index)
        this.V[index] = new double[this.n];
      double[] numArray1 = new double[this.n];
      double[] numArray2 = new double[this.m];
      bool flag1 = true;
      bool flag2 = true;
      // num2 counts the column reflections and num3 the row reflections of the bidiagonalization.
      // For m=4, n=3 this gives num2=3 and num3=1.
      int num2 = Math.Min(this.m - 1, this.n);
      int num3 = Math.Max(0, Math.Min(this.n - 2, this.m));
      // Reduces a to bidiagonal form. The diagonal ends up in s and the superdiagonal in
      // numArray1.
      for (int index1 = 0; index1 < Math.Max(num2, num3); ++index1)
      {
        if (index1 < num2)
        {
          this.s[index1] = 0.0;
          // Hypot builds up the column norm without squaring large entries, so the sum cannot
          // overflow.
          for (int index2 = index1; index2 < this.m; ++index2)
            this.s[index1] = Maths.Hypot(this.s[index1], a[index2][index1]);
          if (this.s[index1] != 0.0)
          {
            // The norm takes the sign of the diagonal entry so that adding 1 below cannot cancel.
            if (a[index1][index1] < 0.0)
              this.s[index1] = -this.s[index1];
            for (int index2 = index1; index2 < this.m; ++index2)
              a[index2][index1] /= this.s[index1];
            ++a[index1][index1];
          }
          this.s[index1] = -this.s[index1];
        }
        for (int index2 = index1 + 1; index2 < this.n; ++index2)
        {
          if (index1 < num2 & this.s[index1] != 0.0)
          {
            double num4 = 0.0;
            for (int index3 = index1; index3 < this.m; ++index3)
              num4 += a[index3][index1] * a[index3][index2];
            double num5 = -num4 / a[index1][index1];
            for (int index3 = index1; index3 < this.m; ++index3)
              a[index3][index2] += num5 * a[index3][index1];
          }
          // Keeps row index1 of the updated matrix, because the row reflection is built from it.
          numArray1[index2] = a[index1][index2];
        }
        if (flag1 & index1 < num2)
        {
          for (int index2 = index1; index2 < this.m; ++index2)
            this.U[index2][index1] = a[index2][index1];
        }
        if (index1 < num3)
        {
          numArray1[index1] = 0.0;
          for (int index2 = index1 + 1; index2 < this.n; ++index2)
            numArray1[index1] = Maths.Hypot(numArray1[index1], numArray1[index2]);
          if (numArray1[index1] != 0.0)
          {
            if (numArray1[index1 + 1] < 0.0)
              numArray1[index1] = -numArray1[index1];
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
              numArray1[index2] /= numArray1[index1];
            ++numArray1[index1 + 1];
          }
          numArray1[index1] = -numArray1[index1];
          if (index1 + 1 < this.m & numArray1[index1] != 0.0)
          {
            // numArray2 is scratch space. It holds the products of the row reflector with the
            // remaining rows before they are updated.
            for (int index2 = index1 + 1; index2 < this.m; ++index2)
              numArray2[index2] = 0.0;
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
            {
              for (int index3 = index1 + 1; index3 < this.m; ++index3)
                numArray2[index3] += numArray1[index2] * a[index3][index2];
            }
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
            {
              double num4 = -numArray1[index2] / numArray1[index1 + 1];
              for (int index3 = index1 + 1; index3 < this.m; ++index3)
                a[index3][index2] += num4 * numArray2[index3];
            }
          }
          if (flag2)
          {
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
              this.V[index2][index1] = numArray1[index2];
          }
        }
      }
      // index4 is the order of the bidiagonal matrix. It shrinks by one each time a singular value
      // converges.
      int index4 = Math.Min(this.n, this.m + 1);
      if (num2 < this.n)
        this.s[num2] = a[num2][num2];
      if (this.m < index4)
        this.s[index4 - 1] = 0.0;
      if (num3 + 1 < index4)
        numArray1[num3] = a[num3][index4 - 1];
      numArray1[index4 - 1] = 0.0;
      if (flag1)
      {
        // Columns of U beyond the reflections (num2 up to num1) start as unit vectors.
        for (int index1 = num2; index1 < num1; ++index1)
        {
          for (int index2 = 0; index2 < this.m; ++index2)
            this.U[index2][index1] = 0.0;
          this.U[index1][index1] = 1.0;
        }
        // Reflections are applied in reverse order, so each U column is built from the ones to its
        // right.
        for (int index1 = num2 - 1; index1 >= 0; --index1)
        {
          if (this.s[index1] != 0.0)
          {
            for (int index2 = index1 + 1; index2 < num1; ++index2)
            {
              double num4 = 0.0;
              for (int index3 = index1; index3 < this.m; ++index3)
                num4 += this.U[index3][index1] * this.U[index3][index2];
              double num5 = -num4 / this.U[index1][index1];
              for (int index3 = index1; index3 < this.m; ++index3)
                this.U[index3][index2] += num5 * this.U[index3][index1];
            }
            for (int index2 = index1; index2 < this.m; ++index2)
              this.U[index2][index1] = -this.U[index2][index1];
            this.U[index1][index1] = 1.0 + this.U[index1][index1];
            for (int index2 = 0; index2 < index1 - 1; ++index2)
              this.U[index2][index1] = 0.0;
          }
          else
          {
            for (int index2 = 0; index2 < this.m; ++index2)
              this.U[index2][index1] = 0.0;
            this.U[index1][index1] = 1.0;
          }
        }
      }
      if (flag2)
      {
        // Every column of V is reset to a unit vector after its reflection has been applied to the
        // columns to its right.
        for (int index1 = this.n - 1; index1 >= 0; --index1)
        {
          if (index1 < num3 & numArray1[index1] != 0.0)
          {
            for (int index2 = index1 + 1; index2 < num1; ++index2)
            {
              double num4 = 0.0;
              for (int index3 = index1 + 1; index3 < this.n; ++index3)
                num4 += this.V[index3][index1] * this.V[index3][index2];
              double num5 = -num4 / this.V[index1 + 1][index1];
              for (int index3 = index1 + 1; index3 < this.n; ++index3)
                this.V[index3][index2] += num5 * this.V[index3][index1];
            }
          }
          for (int index2 = 0; index2 < this.n; ++index2)
            this.V[index2][index1] = 0.0;
          this.V[index1][index1] = 1.0;
        }
      }
      int num6 = index4 - 1;
      int num7 = 0;
      // Double-precision machine epsilon, used as the threshold for treating an entry as zero.
      double num8 = Math.Pow(2.0, -52.0);
      // Each pass picks one of four actions: 1 deflates a negligible trailing s, 2 splits at a
      // negligible s, 3 does a QR step, 4 finalizes a converged value.
      while (index4 > 0)
      {
        int index1;
        // Searches backward for a superdiagonal entry that is negligible relative to its two
        // neighbouring singular values, and zeroes it.
        for (index1 = index4 - 2; index1 >= -1; --index1)
        {
          if (index1 == -1)
            break;
          if (Math.Abs(numArray1[index1]) <= num8 * (Math.Abs(this.s[index1]) + Math.Abs(this.s[index1 + 1])))
          {
            numArray1[index1] = 0.0;
            break;
          }
        }
        int num4;
        // The entry just above the last diagonal is negligible, so s[index4-1] has converged.
        if (index1 == index4 - 2)
        {
          num4 = 4;
        }
        else
        {
          int index2;
          // Searches for a negligible diagonal entry inside the unreduced block, measured against
          // the adjacent superdiagonal entries.
          for (index2 = index4 - 1; index2 >= index1; --index2)
          {
            if (index2 == index1)
              break;
            double num5 = (index2 != index4 ? Math.Abs(numArray1[index2]) : 0.0) + (index2 != index1 + 1 ? Math.Abs(numArray1[index2 - 1]) : 0.0);
            if (Math.Abs(this.s[index2]) <= num8 * num5)
            {
              this.s[index2] = 0.0;
              break;
            }
          }
          if (index2 == index1)
            num4 = 3;
          else if (index2 == index4 - 1)
          {
            num4 = 1;
          }
          else
          {
            num4 = 2;
            index1 = index2;
          }
        }
        int index5 = index1 + 1;
        switch (num4)
        {
          case 1:
            // Case 1: Givens rotations chase numArray1[index4-2] up the column. Only V is updated.
            double num9 = numArray1[index4 - 2];
            numArray1[index4 - 2] = 0.0;
            for (int index2 = index4 - 2; index2 >= index5; --index2)
            {
              double x = Maths.Hypot(this.s[index2], num9);
              double num5 = this.s[index2] / x;
              double num10 = num9 / x;
              this.s[index2] = x;
              if (index2 != index5)
              {
                num9 = -num10 * numArray1[index2 - 1];
                numArray1[index2 - 1] = num5 * numArray1[index2 - 1];
              }
              if (flag2)
              {
                for (int index3 = 0; index3 < this.n; ++index3)
                {
                  double num11 = num5 * this.V[index3][index2] + num10 * this.V[index3][index4 - 1];
                  this.V[index3][index4 - 1] = -num10 * this.V[index3][index2] + num5 * this.V[index3][index4 - 1];
                  this.V[index3][index2] = num11;
                }
                continue;
              }
              continue;
            }
            continue;
          case 2:
            // Case 2: Givens rotations push numArray1[index5-1] along the row. Only U is updated.
            double num12 = numArray1[index5 - 1];
            numArray1[index5 - 1] = 0.0;
            for (int index2 = index5; index2 < index4; ++index2)
            {
              double x = Maths.Hypot(this.s[index2], num12);
              double num5 = this.s[index2] / x;
              double num10 = num12 / x;
              this.s[index2] = x;
              num12 = -num10 * numArray1[index2];
              numArray1[index2] = num5 * numArray1[index2];
              if (flag1)
              {
                for (int index3 = 0; index3 < this.m; ++index3)
                {
                  double num11 = num5 * this.U[index3][index2] + num10 * this.U[index3][index5 - 1];
                  this.U[index3][index5 - 1] = -num10 * this.U[index3][index2] + num5 * this.U[index3][index5 - 1];
                  this.U[index3][index2] = num11;
                }
                continue;
              }
              continue;
            }
            continue;
          case 3:
            // Scales by the largest entry of the trailing block so the shift arithmetic cannot
            // overflow or underflow.
            double num13 = Math.Max(Math.Max(Math.Max(Math.Max(Math.Abs(this.s[index4 - 1]), Math.Abs(this.s[index4 - 2])), Math.Abs(numArray1[index4 - 2])), Math.Abs(this.s[index5])), Math.Abs(numArray1[index5]));
            double num14 = this.s[index4 - 1] / num13;
            double num15 = this.s[index4 - 2] / num13;
            double num16 = numArray1[index4 - 2] / num13;
            double num17 = this.s[index5] / num13;
            double num18 = numArray1[index5] / num13;
            // Computes the shift from the trailing 2x2 block. Dividing num20 by (num19 + num21),
            // with num21 taking num19's sign, avoids subtracting nearly equal numbers.
            double num19 = ((num15 + num14) * (num15 - num14) + num16 * num16) / 2.0;
            double num20 = num14 * num16 * (num14 * num16);
            double num21 = 0.0;
            if (num19 != 0.0 | num20 != 0.0)
            {
              num21 = Math.Sqrt(num19 * num19 + num20);
              if (num19 < 0.0)
                num21 = -num21;
              num21 = num20 / (num19 + num21);
            }
            double num22 = (num17 + num14) * (num17 - num14) + num21;
            double num23 = num17 * num18;
            // Chases the bulge down the bidiagonal. Each step applies one rotation on the right
            // (V) and one on the left (U).
            for (int index2 = index5; index2 < index4 - 1; ++index2)
            {
              double x = Maths.Hypot(num22, num23);
              double num5 = num22 / x;
              double num10 = num23 / x;
              if (index2 != index5)
                numArray1[index2 - 1] = x;
              num22 = num5 * this.s[index2] + num10 * numArray1[index2];
              numArray1[index2] = num5 * numArray1[index2] - num10 * this.s[index2];
              num23 = num10 * this.s[index2 + 1];
              this.s[index2 + 1] = num5 * this.s[index2 + 1];
              if (flag2)
              {
                for (int index3 = 0; index3 < this.n; ++index3)
                {
                  double num11 = num5 * this.V[index3][index2] + num10 * this.V[index3][index2 + 1];
                  this.V[index3][index2 + 1] = -num10 * this.V[index3][index2] + num5 * this.V[index3][index2 + 1];
                  this.V[index3][index2] = num11;
                }
              }
              double x1 = Maths.Hypot(num22, num23);
              double num25 = num22 / x1;
              double num26 = num23 / x1;
              this.s[index2] = x1;
              num22 = num25 * numArray1[index2] + num26 * this.s[index2 + 1];
              this.s[index2 + 1] = -num26 * numArray1[index2] + num25 * this.s[index2 + 1];
              num23 = num26 * numArray1[index2 + 1];
              numArray1[index2 + 1] = num25 * numArray1[index2 + 1];
              if (flag1 && index2 < this.m - 1)
              {
                for (int index3 = 0; index3 < this.m; ++index3)
                {
                  double num11 = num25 * this.U[index3][index2] + num26 * this.U[index3][index2 + 1];
                  this.U[index3][index2 + 1] = -num26 * this.U[index3][index2] + num25 * this.U[index3][index2 + 1];
                  this.U[index3][index2] = num11;
                }
              }
            }
            numArray1[index4 - 2] = num22;
            // num7 counts QR iterations for the current block. It is reset when a value converges.
            ++num7;
            continue;
          case 4:
            // Makes the singular value non-negative. Negating the matching V column keeps the
            // product unchanged.
            if (this.s[index5] <= 0.0)
            {
              this.s[index5] = this.s[index5] < 0.0 ? -this.s[index5] : 0.0;
              if (flag2)
              {
                for (int index2 = 0; index2 <= num6; ++index2)
                  this.V[index2][index5] = -this.V[index2][index5];
              }
            }
            // Bubbles the new value into place so s stays in descending order, swapping the U and
            // V columns with it.
            for (; index5 < num6 && this.s[index5] < this.s[index5 + 1]; ++index5)
            {
              double num5 = this.s[index5];
              this.s[index5] = this.s[index5 + 1];
              this.s[index5 + 1] = num5;
              if (flag2 && index5 < this.n - 1)
              {
                for (int index2 = 0; index2 < this.n; ++index2)
                {
                  double num10 = this.V[index2][index5 + 1];
                  this.V[index2][index5 + 1] = this.V[index2][index5];
                  this.V[index2][index5] = num10;
                }
              }
              if (flag1 && index5 < this.m - 1)
              {
                for (int index2 = 0; index2 < this.m; ++index2)
                {
                  double num10 = this.U[index2][index5 + 1];
                  this.U[index2][index5 + 1] = this.U[index2][index5];
                  this.U[index2][index5] = num10;
                }
              }
            }
            num7 = 0;
            // Shrinks the active block by one. The loop ends when every value has converged.
            --index4;
            continue;
          default:
            continue;
        }
      }
    }

    /// <summary>
    /// Returns the internal array, so changes made by a caller are seen by every later call.
    /// </summary>
    public virtual double[] SingularValues
    {
      get
      {
        return this.s;
      }
    }

    /// <summary>
    /// n-by-n diagonal matrix built from s.
    /// </summary>
    public virtual GeneralMatrix S
    {
      get
      {
        GeneralMatrix generalMatrix = new GeneralMatrix(this.n, this.n);
        double[][] numArray = generalMatrix.Array;
        for (int index1 = 0; index1 < this.n; ++index1)
        {
          for (int index2 = 0; index2 < this.n; ++index2)
            numArray[index1][index2] = 0.0;
          numArray[index1][index1] = index1 < this.s.Length ? this.s[index1] : 0.0;
        }
        return generalMatrix;
      }
    }

    public virtual GeneralMatrix GetU()
    {
      return new GeneralMatrix(this.U, this.m, Math.Min(this.m + 1, this.n));
    }

    public virtual GeneralMatrix GetV()
    {
      return new GeneralMatrix(this.V, this.n, this.n);
    }

    /// <summary>
    /// s is sorted in descending order, so s[0] is the largest singular value, which is the 2-norm.
    /// </summary>
    public virtual double Norm2()
    {
      return this.s[0];
    }

    public virtual double Condition()
    {
      // Largest over smallest singular value. A zero smallest value gives infinity.
      return this.s[0] / this.s[Math.Min(this.m, this.n) - 1];
    }

    public virtual int Rank()
    {
      double num1 = Math.Pow(2.0, -52.0);
      // Values at or below max(m,n)*s[0]*eps count as zero. For example, a 4x3 matrix with s[0]=10
      // uses a threshold of about 8.9e-15.
      double num2 = (double) Math.Max(this.m, this.n) * this.s[0] * num1;
      int num3 = 0;
      for (int index = 0; index < this.s.Length; ++index)
      {
        if (this.s[index] > num2)
          ++num3;
      }
      return num3;
    }
  }
}
