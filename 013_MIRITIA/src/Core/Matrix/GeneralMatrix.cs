/*
 * Holds an m-by-n matrix as an array of row arrays and builds every result as a new matrix,
 * leaving its operands unchanged. Solve is the core. A square system goes through Gaussian
 * elimination on copies of both sides, while a non-square one is first turned into the square
 * normal equations. Inverse is Solve against the identity. Multiply, Subtract and Solve check
 * dimensions and throw ArgumentException on a mismatch.
 */
using System;

namespace MIRITIA.Core.Matrix
{
  /// <summary>
  /// A dense m-by-n matrix of doubles, stored as rows (double[m][n]), with the operations the
  /// least-squares adjustments use: product, transpose, difference, inverse and solve.
  /// </summary>
  [Serializable()]
  public class GeneralMatrix
  {
    private double[][] A;
    private int m;
    private int n;

    /// <summary>Releases the matrix's storage (the app's adjustments call it once a matrix is no longer needed).</summary>
    public void Dispose()
    {
      // After this, every element access throws NullReferenceException, while the dimensions keep
      // their values.
      A = null;
    }

    public GeneralMatrix(int m, int n)
    {
      this.m = m;
      this.n = n;
      this.A = new double[m][];
      for (int i = 0; i < m; ++i)
        this.A[i] = new double[n];
    }

    /// <summary>
    /// Every element set to s.
    /// </summary>
    public GeneralMatrix(int m, int n, double s) : this(m, n)
    {
      for (int i = 0; i < m; ++i)
        for (int j = 0; j < n; ++j)
          this.A[i][j] = s;
    }

    /// <summary>
    /// Uses A itself (no copy).
    /// </summary>
    public GeneralMatrix(double[][] A, int m, int n)
    {
      // m and n are taken as given and not checked against A's lengths; the matrix shares A with
      // the caller, so a change on either side shows on both.
      this.A = A;
      this.m = m;
      this.n = n;
    }

    public virtual double[][] Array
    {
      // This is the live storage, so writing into the returned arrays changes this matrix.
      get { return this.A; }
    }

    public virtual double[][] ArrayCopy
    {
      get
      {
        // Each row is copied into a new array, so the result shares nothing with this matrix.
        double[][] c = new double[this.m][];
        for (int i = 0; i < this.m; ++i)
        {
          c[i] = new double[this.n];
          System.Array.Copy(this.A[i], c[i], this.n);
        }
        return c;
      }
    }

    public virtual int RowDimension
    {
      get { return this.m; }
    }

    public virtual int ColumnDimension
    {
      get { return this.n; }
    }

    public virtual double GetElement(int i, int j)
    {
      return this.A[i][j];
    }

    public virtual void SetElement(int i, int j, double s)
    {
      this.A[i][j] = s;
    }

    public virtual GeneralMatrix Transpose()
    {
      GeneralMatrix x = new GeneralMatrix(this.n, this.m);
      for (int i = 0; i < this.m; ++i)
        for (int j = 0; j < this.n; ++j)
          x.A[j][i] = this.A[i][j];
      return x;
    }

    public virtual GeneralMatrix Subtract(GeneralMatrix B)
    {
      CheckDimensions(B);
      GeneralMatrix x = new GeneralMatrix(this.m, this.n);
      for (int i = 0; i < this.m; ++i)
        for (int j = 0; j < this.n; ++j)
          x.A[i][j] = this.A[i][j] - B.A[i][j];
      return x;
    }

    public virtual GeneralMatrix Multiply(GeneralMatrix B)
    {
      if (B.m != this.n)
        throw new ArgumentException("GeneralMatrix inner dimensions must agree.");
      // An m-by-n matrix times an n-by-p matrix gives an m-by-p matrix; for example, 3x2 times 2x4
      // is 3x4, and each entry is a sum of 2 products.
      GeneralMatrix x = new GeneralMatrix(this.m, B.n);
      for (int i = 0; i < this.m; ++i)
        for (int j = 0; j < B.n; ++j)
        {
          double s = 0.0;
          for (int k = 0; k < this.n; ++k)
            s += this.A[i][k] * B.A[k][j];
          x.A[i][j] = s;
        }
      return x;
    }

    /// <summary>
    /// X such that this * X = B: Gaussian elimination with partial pivoting for a square matrix
    /// (throws when it is singular), least squares through the normal equations otherwise.
    /// </summary>
    public virtual GeneralMatrix Solve(GeneralMatrix B)
    {
      if (this.m != this.n)
      {
        // For an m-by-n matrix A this solves (AᵀA)X = AᵀB, the n-by-n normal equations, whose
        // solution minimises the squared residuals of AX = B.
        GeneralMatrix t = this.Transpose();
        return t.Multiply(this).Solve(t.Multiply(B));
      }
      if (B.m != this.m)
        throw new ArgumentException("Matrix row dimensions must agree.");
      // Elimination works on copies, so neither this matrix nor B is changed.
      double[][] lu = this.ArrayCopy;
      double[][] x = B.ArrayCopy;
      int nx = B.n;
      for (int k = 0; k < this.n; ++k)
      {
        // Partial pivoting makes the row with the largest magnitude in column k, from row k down,
        // the pivot row, which keeps every factor f at most 1 in size.
        int p = k;
        for (int i = k + 1; i < this.m; ++i)
          if (Math.Abs(lu[i][k]) > Math.Abs(lu[p][k]))
            p = i;
        // Only an exact zero pivot counts as singular; a pivot that is merely near zero is used as
        // it is.
        if (lu[p][k] == 0.0)
          throw new SystemException("Matrix is singular.");
        // Rows are swapped in both arrays so that each right-hand-side row stays with its
        // equation.
        double[] r = lu[p]; lu[p] = lu[k]; lu[k] = r;
        r = x[p]; x[p] = x[k]; x[k] = r;
        for (int i = k + 1; i < this.m; ++i)
        {
          double f = lu[i][k] / lu[k][k];
          for (int j = k; j < this.n; ++j)
            lu[i][j] -= f * lu[k][j];
          for (int j = 0; j < nx; ++j)
            x[i][j] -= f * x[k][j];
        }
      }
      // Back substitution runs from the last row up: with lu now upper triangular, x[k] = (x[k] -
      // sum of lu[k][i]*x[i] for i > k) / lu[k][k].
      for (int k = this.n - 1; k >= 0; --k)
        for (int j = 0; j < nx; ++j)
        {
          double s = x[k][j];
          for (int i = k + 1; i < this.n; ++i)
            s -= lu[k][i] * x[i][j];
          x[k][j] = s / lu[k][k];
        }
      // x is this method's own copy, so wrapping it without copying is enough.
      return new GeneralMatrix(x, this.n, nx);
    }

    public virtual GeneralMatrix Inverse()
    {
      GeneralMatrix identity = new GeneralMatrix(this.m, this.m);
      for (int i = 0; i < this.m; ++i)
        identity.A[i][i] = 1.0;
      // For a non-square m-by-n matrix the identity is m-by-m, and the normal-equation path
      // returns (AᵀA)⁻¹Aᵀ, an n-by-m matrix.
      return this.Solve(identity);
    }

    private void CheckDimensions(GeneralMatrix B)
    {
      if (B.m != this.m || B.n != this.n)
        throw new ArgumentException("GeneralMatrix dimensions must agree.");
    }
  }
}
