// Stand-in for the Android platform: Android.Opengl.Matrix, 4x4 column-major matrix maths on float arrays.
using System;

namespace Android.Opengl
{
    public partial class Matrix
    {
        public static void SetIdentityM(float[] sm, int smOffset)
        {
            for (int i = 0; i < 16; i++) sm[smOffset + i] = i % 5 == 0 ? 1f : 0f;
        }

        public static void MultiplyMM(float[] result, int resultOffset, float[] lhs, int lhsOffset, float[] rhs, int rhsOffset)
        {
            // The product is built in a temporary and copied last, so result may overlap lhs or
            // rhs and still be right; Android leaves that case undefined.
            float[] r = new float[16];
            for (int c = 0; c < 4; c++)
                for (int row = 0; row < 4; row++)
                {
                    float s = 0;
                    for (int k = 0; k < 4; k++) s += lhs[lhsOffset + k * 4 + row] * rhs[rhsOffset + c * 4 + k];
                    r[c * 4 + row] = s;
                }
            Array.Copy(r, 0, result, resultOffset, 16);
        }

        public static void MultiplyMV(float[] resultVec, int resultVecOffset, float[] lhsMat, int lhsMatOffset, float[] rhsVec, int rhsVecOffset)
        {
            float[] r = new float[4];
            for (int row = 0; row < 4; row++)
                for (int k = 0; k < 4; k++) r[row] += lhsMat[lhsMatOffset + k * 4 + row] * rhsVec[rhsVecOffset + k];
            Array.Copy(r, 0, resultVec, resultVecOffset, 4);
        }

        public static void OrthoM(float[] m, int mOffset, float left, float right, float bottom, float top, float near, float far)
        {
            // Equal left and right, bottom and top, or near and far divide by zero here, giving
            // infinities or NaN, where Android throws IllegalArgumentException.
            SetIdentityM(m, mOffset);
            m[mOffset + 0] = 2f / (right - left);
            m[mOffset + 5] = 2f / (top - bottom);
            m[mOffset + 10] = -2f / (far - near);
            m[mOffset + 12] = -(right + left) / (right - left);
            m[mOffset + 13] = -(top + bottom) / (top - bottom);
            m[mOffset + 14] = -(far + near) / (far - near);
        }

        public static void TranslateM(float[] m, int mOffset, float x, float y, float z)
        {
            for (int i = 0; i < 4; i++)
                m[mOffset + 12 + i] += m[mOffset + i] * x + m[mOffset + 4 + i] * y + m[mOffset + 8 + i] * z;
        }

        public static void ScaleM(float[] m, int mOffset, float x, float y, float z)
        {
            for (int i = 0; i < 4; i++)
            {
                m[mOffset + i] *= x;
                m[mOffset + 4 + i] *= y;
                m[mOffset + 8 + i] *= z;
            }
        }

        public static void RotateM(float[] m, int mOffset, float a, float x, float y, float z)
        {
            float[] r = new float[16];
            SetRotateM(r, 0, a, x, y, z);
            MultiplyMM(m, mOffset, m, mOffset, r, 0);
        }

        public static void SetRotateM(float[] rm, int rmOffset, float a, float x, float y, float z)
        {
            SetIdentityM(rm, rmOffset);
            double rad = a * Math.PI / 180.0;
            float s = (float)Math.Sin(rad), c = (float)Math.Cos(rad);
            float len = (float)Math.Sqrt(x * x + y * y + z * z);
            x /= len; y /= len; z /= len;
            float nc = 1 - c;
            rm[rmOffset + 0] = x * x * nc + c;
            rm[rmOffset + 1] = y * x * nc + z * s;
            rm[rmOffset + 2] = x * z * nc - y * s;
            rm[rmOffset + 4] = x * y * nc - z * s;
            rm[rmOffset + 5] = y * y * nc + c;
            rm[rmOffset + 6] = y * z * nc + x * s;
            rm[rmOffset + 8] = x * z * nc + y * s;
            rm[rmOffset + 9] = y * z * nc - x * s;
            rm[rmOffset + 10] = z * z * nc + c;
        }
    }
}
