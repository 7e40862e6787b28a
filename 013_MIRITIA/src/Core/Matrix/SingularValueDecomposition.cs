/*
 * Computes the singular value decomposition A = U·S·Vᵀ of a GeneralMatrix, all of it inside the
 * constructor. Householder reflections first reduce a copy of the matrix to bidiagonal form, and
 * the stored reflectors are then expanded into U and V. An implicitly shifted QR iteration next
 * drives the superdiagonal to zero, one value at a time. The constructor leaves s non-negative and
 * in descending order, and the accessors rely on that: Norm2 and Condition read s[0] as the
 * largest value, and Rank scales its tolerance by it.
 */
using System;

namespace MIRITIA.Core.Matrix
{
  [Serializable()]
  public class SingularValueDecomposition
  {
    private double[][] U;
    private double[][] V;
    private double[] s;
    private int m;
    private int n;

    /// <summary>
    /// Works on a copy of Arg's array, so the caller's matrix is never modified. wantu and wantv
    /// are always true, so U and V are always built.
    /// </summary>
    public SingularValueDecomposition(GeneralMatrix Arg)
    {
      double[][] a = Arg.ArrayCopy;
      this.m = Arg.RowDimension;
      this.n = Arg.ColumnDimension;
      int nu = Math.Min(this.m, this.n);
      // With m=4, n=3, s and e have 3 entries, U is 4x3, V is 3x3 and work has 4 entries.
      this.s = new double[Math.Min(this.m + 1, this.n)];
      this.U = new double[this.m][];
      for (int index = 0; index < this.m; ++index)
        this.U[index] = new double[nu];
      this.V = new double[this.n][];
      for (int index = 0; index < this.n; ++index)
        this.V[index] = new double[this.n];
      double[] e = new double[this.n];
      double[] work = new double[this.m];
      bool wantu = true;
      bool wantv = true;
      // nct counts the column reflections and nrt the row reflections of the bidiagonalization.
      // For m=4, n=3 this gives nct=3 and nrt=1.
      int nct = Math.Min(this.m - 1, this.n);
      int nrt = Math.Max(0, Math.Min(this.n - 2, this.m));
      // Reduces a to bidiagonal form. The diagonal ends up in s and the superdiagonal in e.
      for (int index1 = 0; index1 < Math.Max(nct, nrt); ++index1)
      {
        if (index1 < nct)
        {
          this.s[index1] = 0.0;
          for (int index2 = index1; index2 < this.m; ++index2)
            this.s[index1] = Maths.Hypot(this.s[index1], a[index2][index1]);
          if (this.s[index1] != 0.0)
          {
            // The norm takes the diagonal entry's sign, so the increment two lines below adds
            // magnitudes instead of cancelling. The scaled column then serves as the Householder
            // vector.
            if (a[index1][index1] < 0.0)
              this.s[index1] = -this.s[index1];
            for (int index2 = index1; index2 < this.m; ++index2)
              a[index2][index1] /= this.s[index1];
            ++a[index1][index1];
          }
          // The diagonal value is stored negated, because the reflection maps the column onto
          // minus its norm times a unit vector.
          this.s[index1] = -this.s[index1];
        }
        for (int index2 = index1 + 1; index2 < this.n; ++index2)
        {
          if (index1 < nct & this.s[index1] != 0.0)
          {
            double dot = 0.0;
            for (int index3 = index1; index3 < this.m; ++index3)
              dot += a[index3][index1] * a[index3][index2];
            // Applies the reflection I - v·vᵀ/v[k] to column index2, using the first entry of v as
            // the scale.
            double factor = -dot / a[index1][index1];
            for (int index3 = index1; index3 < this.m; ++index3)
              a[index3][index2] += factor * a[index3][index1];
          }
          // Row index1 of the updated matrix is copied into e so the row reflection below can be
          // built from it.
          e[index2] = a[index1][index2];
        }
        if (wantu & index1 < nct)
        {
          // Keeps the column reflector in U. It is expanded into explicit columns after the
          // reduction.
          for (int index2 = index1; index2 < this.m; ++index2)
            this.U[index2][index1] = a[index2][index1];
        }
        if (index1 < nrt)
        {
          e[index1] = 0.0;
          // Same construction as for the column, applied to the part of the row right of the
          // superdiagonal. e[index1] becomes the superdiagonal entry.
          for (int index2 = index1 + 1; index2 < this.n; ++index2)
            e[index1] = Maths.Hypot(e[index1], e[index2]);
          if (e[index1] != 0.0)
          {
            if (e[index1 + 1] < 0.0)
              e[index1] = -e[index1];
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
              e[index2] /= e[index1];
            ++e[index1 + 1];
          }
          e[index1] = -e[index1];
          if (index1 + 1 < this.m & e[index1] != 0.0)
          {
            // work is scratch space. It holds the products of the row reflector with the
            // remaining rows before they are updated.
            for (int index2 = index1 + 1; index2 < this.m; ++index2)
              work[index2] = 0.0;
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
            {
              for (int index3 = index1 + 1; index3 < this.m; ++index3)
                work[index3] += e[index2] * a[index3][index2];
            }
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
            {
              double factor = -e[index2] / e[index1 + 1];
              for (int index3 = index1 + 1; index3 < this.m; ++index3)
                a[index3][index2] += factor * work[index3];
            }
          }
          if (wantv)
          {
            // Keeps the row reflector in V for the later accumulation.
            for (int index2 = index1 + 1; index2 < this.n; ++index2)
              this.V[index2][index1] = e[index2];
          }
        }
      }
      // p is the order of the bidiagonal matrix. It shrinks by one each time a singular value
      // converges.
      int p = Math.Min(this.n, this.m + 1);
      // Fills in the last diagonal and superdiagonal entries that the reflections did not reach.
      // For m=4, n=3, p=3 and s[2] is already set, while e[1] takes a[1][2] and e[2] is zeroed.
      if (nct < this.n)
        this.s[nct] = a[nct][nct];
      if (this.m < p)
        this.s[p - 1] = 0.0;
      if (nrt + 1 < p)
        e[nrt] = a[nrt][p - 1];
      e[p - 1] = 0.0;
      if (wantu)
      {
        // Columns of U beyond the reflections (nct up to nu) start as unit vectors.
        for (int index1 = nct; index1 < nu; ++index1)
        {
          for (int index2 = 0; index2 < this.m; ++index2)
            this.U[index2][index1] = 0.0;
          this.U[index1][index1] = 1.0;
        }
        // Builds U from the stored reflectors, last to first. Each reflector is applied to the
        // columns to its right before its own column is turned into explicit form. A zero diagonal
        // value means no reflection was made, so that column becomes a unit vector.
        for (int index1 = nct - 1; index1 >= 0; --index1)
        {
          if (this.s[index1] != 0.0)
          {
            for (int index2 = index1 + 1; index2 < nu; ++index2)
            {
              double dot = 0.0;
              for (int index3 = index1; index3 < this.m; ++index3)
                dot += this.U[index3][index1] * this.U[index3][index2];
              double factor = -dot / this.U[index1][index1];
              for (int index3 = index1; index3 < this.m; ++index3)
                this.U[index3][index2] += factor * this.U[index3][index1];
            }
            // Turns the stored vector v into column index1 of I - v·vᵀ/v[k]: negate it, then add 1
            // on the diagonal.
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
      if (wantv)
      {
        // Runs backwards because each column's reflector data is applied to the columns on its
        // right before the column is overwritten with a unit vector.
        for (int index1 = this.n - 1; index1 >= 0; --index1)
        {
          if (index1 < nrt & e[index1] != 0.0)
          {
            for (int index2 = index1 + 1; index2 < nu; ++index2)
            {
              double dot = 0.0;
              for (int index3 = index1 + 1; index3 < this.n; ++index3)
                dot += this.V[index3][index1] * this.V[index3][index2];
              double factor = -dot / this.V[index1 + 1][index1];
              for (int index3 = index1 + 1; index3 < this.n; ++index3)
                this.V[index3][index2] += factor * this.V[index3][index1];
            }
          }
          for (int index2 = 0; index2 < this.n; ++index2)
            this.V[index2][index1] = 0.0;
          this.V[index1][index1] = 1.0;
        }
      }
      int pp = p - 1;
      int iter = 0;
      // 2^-52 is the spacing of doubles near 1, about 2.2e-16. An entry counts as zero when it is
      // below eps times the size of its neighbours.
      double eps = Math.Pow(2.0, -52.0);
      while (p > 0)
      {
        int k;
        // Scans up from p-2 for a negligible superdiagonal entry and zeroes it. k = -1 means none
        // was found, so the active block starts at row 0.
        for (k = p - 2; k >= -1; --k)
        {
          if (k == -1)
            break;
          if (Math.Abs(e[k]) <= eps * (Math.Abs(this.s[k]) + Math.Abs(this.s[k + 1])))
          {
            e[k] = 0.0;
            break;
          }
        }
        int kase;
        // The entry just above the last diagonal is negligible, so s[p-1] has converged.
        if (k == p - 2)
        {
          kase = 4;
        }
        else
        {
          int ks;
          // Looks for a negligible diagonal entry between k+1 and p-1, measured against the
          // superdiagonal entries beside it. Reaching k means none was found.
          for (ks = p - 1; ks >= k; --ks)
          {
            if (ks == k)
              break;
            double adjacent = (ks != p ? Math.Abs(e[ks]) : 0.0) + (ks != k + 1 ? Math.Abs(e[ks - 1]) : 0.0);
            if (Math.Abs(this.s[ks]) <= eps * adjacent)
            {
              this.s[ks] = 0.0;
              break;
            }
          }
          // No zero on the diagonal means a QR step (case 3). A zero at p-1 is handled by case 1.
          // A zero inside the block is handled by case 2, whose block then starts after ks.
          if (ks == k)
            kase = 3;
          else if (ks == p - 1)
          {
            kase = 1;
          }
          else
          {
            kase = 2;
            k = ks;
          }
        }
        // first is the top row of the block being worked on.
        int first = k + 1;
        switch (kase)
        {
          case 1:
            // Case 1: Givens rotations chase e[p-2] up the column. Only V is updated.
            double chase = e[p - 2];
            e[p - 2] = 0.0;
            for (int index2 = p - 2; index2 >= first; --index2)
            {
              double r = Maths.Hypot(this.s[index2], chase);
              double cs = this.s[index2] / r;
              double sn = chase / r;
              this.s[index2] = r;
              if (index2 != first)
              {
                chase = -sn * e[index2 - 1];
                e[index2 - 1] = cs * e[index2 - 1];
              }
              if (wantv)
              {
                for (int index3 = 0; index3 < this.n; ++index3)
                {
                  double tmp = cs * this.V[index3][index2] + sn * this.V[index3][p - 1];
                  this.V[index3][p - 1] = -sn * this.V[index3][index2] + cs * this.V[index3][p - 1];
                  this.V[index3][index2] = tmp;
                }
                continue;
              }
              continue;
            }
            continue;
          case 2:
            // Case 2: Givens rotations push e[first-1] along the row. Only U is updated.
            double push = e[first - 1];
            e[first - 1] = 0.0;
            for (int index2 = first; index2 < p; ++index2)
            {
              double r = Maths.Hypot(this.s[index2], push);
              double cs = this.s[index2] / r;
              double sn = push / r;
              this.s[index2] = r;
              push = -sn * e[index2];
              e[index2] = cs * e[index2];
              if (wantu)
              {
                for (int index3 = 0; index3 < this.m; ++index3)
                {
                  double tmp = cs * this.U[index3][index2] + sn * this.U[index3][first - 1];
                  this.U[index3][first - 1] = -sn * this.U[index3][index2] + cs * this.U[index3][first - 1];
                  this.U[index3][index2] = tmp;
                }
                continue;
              }
              continue;
            }
            continue;
          case 3:
            // Dividing by the largest entry involved keeps the squares and products below within
            // range.
            double scale = Math.Max(Math.Max(Math.Max(Math.Max(Math.Abs(this.s[p - 1]), Math.Abs(this.s[p - 2])), Math.Abs(e[p - 2])), Math.Abs(this.s[first])), Math.Abs(e[first]));
            double sp = this.s[p - 1] / scale;
            double spm1 = this.s[p - 2] / scale;
            double epm1 = e[p - 2] / scale;
            double sk = this.s[first] / scale;
            double ek = e[first] / scale;
            // Computes the shift from the trailing 2x2 block. Dividing c by (b + shift),
            // with shift taking b's sign, avoids subtracting nearly equal numbers.
            double b = ((spm1 + sp) * (spm1 - sp) + epm1 * epm1) / 2.0;
            double c = sp * epm1 * (sp * epm1);
            double shift = 0.0;
            if (b != 0.0 | c != 0.0)
            {
              shift = Math.Sqrt(b * b + c);
              if (b < 0.0)
                shift = -shift;
              shift = c / (b + shift);
            }
            // f and g start as the first column of BᵀB minus the shift, restricted to the block.
            // Each pass applies a rotation from the right, recorded in V, then one from the left,
            // recorded in U. This moves the resulting bulge one row down until it leaves at p-1.
            double f = (sk + sp) * (sk - sp) + shift;
            double g = sk * ek;
            for (int index2 = first; index2 < p - 1; ++index2)
            {
              double rV = Maths.Hypot(f, g);
              double csV = f / rV;
              double snV = g / rV;
              if (index2 != first)
                e[index2 - 1] = rV;
              f = csV * this.s[index2] + snV * e[index2];
              e[index2] = csV * e[index2] - snV * this.s[index2];
              g = snV * this.s[index2 + 1];
              this.s[index2 + 1] = csV * this.s[index2 + 1];
              if (wantv)
              {
                for (int index3 = 0; index3 < this.n; ++index3)
                {
                  double tmp = csV * this.V[index3][index2] + snV * this.V[index3][index2 + 1];
                  this.V[index3][index2 + 1] = -snV * this.V[index3][index2] + csV * this.V[index3][index2 + 1];
                  this.V[index3][index2] = tmp;
                }
              }
              double rU = Maths.Hypot(f, g);
              double csU = f / rU;
              double snU = g / rU;
              this.s[index2] = rU;
              f = csU * e[index2] + snU * this.s[index2 + 1];
              this.s[index2 + 1] = -snU * e[index2] + csU * this.s[index2 + 1];
              g = snU * e[index2 + 1];
              e[index2 + 1] = csU * e[index2 + 1];
              if (wantu && index2 < this.m - 1)
              {
                for (int index3 = 0; index3 < this.m; ++index3)
                {
                  double tmp = csU * this.U[index3][index2] + snU * this.U[index3][index2 + 1];
                  this.U[index3][index2 + 1] = -snU * this.U[index3][index2] + csU * this.U[index3][index2 + 1];
                  this.U[index3][index2] = tmp;
                }
              }
            }
            // The leftover from the last rotation becomes the new superdiagonal entry above
            // s[p-1].
            e[p - 2] = f;
            // iter counts QR iterations for the current block. It is reset when a value converges.
            ++iter;
            continue;
          case 4:
            // s[first] has converged. A negative value is flipped and its V column negated, so
            // U·S·Vᵀ is unchanged. A zero or negative zero becomes 0.
            if (this.s[first] <= 0.0)
            {
              this.s[first] = this.s[first] < 0.0 ? -this.s[first] : 0.0;
              if (wantv)
              {
                for (int index2 = 0; index2 <= pp; ++index2)
                  this.V[index2][first] = -this.V[index2][first];
              }
            }
            // Moves the converged value down past smaller neighbours and swaps the matching U and
            // V columns, so s stays in descending order. For example, s = 2, 5 becomes 5, 2.
            for (; first < pp && this.s[first] < this.s[first + 1]; ++first)
            {
              double value = this.s[first];
              this.s[first] = this.s[first + 1];
              this.s[first + 1] = value;
              if (wantv && first < this.n - 1)
              {
                for (int index2 = 0; index2 < this.n; ++index2)
                {
                  double tmp = this.V[index2][first + 1];
                  this.V[index2][first + 1] = this.V[index2][first];
                  this.V[index2][first] = tmp;
                }
              }
              if (wantu && first < this.m - 1)
              {
                for (int index2 = 0; index2 < this.m; ++index2)
                {
                  double tmp = this.U[index2][first + 1];
                  this.U[index2][first + 1] = this.U[index2][first];
                  this.U[index2][first] = tmp;
                }
              }
            }
            iter = 0;
            // The block shrinks by one, and the loop ends when p reaches 0.
            --p;
            continue;
          default:
            continue;
        }
      }
    }

    public virtual double[] SingularValues
    {
      get
      {
        // Returns the internal array itself, so changes made by a caller change this object's
        // values.
        return this.s;
      }
    }

    public virtual GeneralMatrix S
    {
      get
      {
        // Builds an n x n diagonal matrix. Diagonal positions past the end of s are left at 0.
        GeneralMatrix generalMatrix = new GeneralMatrix(this.n, this.n);
        double[][] values = generalMatrix.Array;
        for (int index1 = 0; index1 < this.n; ++index1)
        {
          for (int index2 = 0; index2 < this.n; ++index2)
            values[index1][index2] = 0.0;
          values[index1][index1] = index1 < this.s.Length ? this.s[index1] : 0.0;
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

    public virtual double Norm2()
    {
      // s is in descending order, so the first value is the largest and equals the 2-norm.
      return this.s[0];
    }

    public virtual double Condition()
    {
      // Divides the largest value by the smallest of the first min(m,n) values. A zero divisor
      // gives infinity or NaN rather than an exception.
      return this.s[0] / this.s[Math.Min(this.m, this.n) - 1];
    }

    public virtual int Rank()
    {
      double eps = Math.Pow(2.0, -52.0);
      // Values above max(m,n)·s[0]·eps count as non-zero. For a 3x3 matrix with s[0]=10 the
      // tolerance is about 6.7e-15.
      double tol = (double) Math.Max(this.m, this.n) * this.s[0] * eps;
      int rank = 0;
      for (int index = 0; index < this.s.Length; ++index)
      {
        if (this.s[index] > tol)
          ++rank;
      }
      return rank;
    }
  }
}
