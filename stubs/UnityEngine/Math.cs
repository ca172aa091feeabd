// Stand-in for the Unity 4 engine's math types (UnityEngine), written for the scripts in src/: only
// the members they, the example and the tests call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float x, float y )
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance( Vector2 a, Vector2 b )
        {
            return ( (Vector3)a - (Vector3)b ).magnitude;
        }

        public static implicit operator Vector3( Vector2 v )
        {
            return new Vector3( v.x, v.y, 0 );
        }

        public static implicit operator Vector2( Vector3 v )
        {
            return new Vector2( v.x, v.y );
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
        public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
        public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
        public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
        public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }

        /// <summary>
        /// Any index but 0 or 1 gives z, and there is no setter; Unity throws on an index outside 0
        /// to 2.
        /// </summary>
        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
        }

        public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1E-05f ? this / m : zero;
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public static float Dot( Vector3 a, Vector3 b )
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross( Vector3 a, Vector3 b )
        {
            return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
        }

        public static Vector3 Scale( Vector3 a, Vector3 b )
        {
            return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
        }

        public static float Distance( Vector3 a, Vector3 b )
        {
            return ( a - b ).magnitude;
        }

        public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
        {
            t = Mathf.Clamp01( t );
            return a + ( b - a ) * t;
        }

        // Turns the direction and blends the length.
        public static Vector3 Slerp( Vector3 a, Vector3 b, float t )
        {
            t = Mathf.Clamp01( t );
            float la = a.magnitude, lb = b.magnitude;
            Vector3 na = a.normalized, nb = b.normalized;
            Vector3 side = nb - na * Dot( na, nb );
            if( la < 1E-05f || lb < 1E-05f || side.magnitude < 1E-05f )
                return Lerp( a, b, t );
            float angle = (float)Math.Acos( Mathf.Clamp( Dot( na, nb ), -1, 1 ) ) * t;
            return ( na * (float)Math.Cos( angle ) + side.normalized * (float)Math.Sin( angle ) ) * ( la + ( lb - la ) * t );
        }

        public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
        public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
        public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
        public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
        public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
        public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }

        // As in Unity, equal within a small tolerance.
        public static bool operator ==( Vector3 a, Vector3 b )
        {
            Vector3 d = a - b;
            return Dot( d, d ) < 9.99999944E-11f;
        }

        public static bool operator !=( Vector3 a, Vector3 b )
        {
            return !( a == b );
        }

        public override bool Equals( object other )
        {
            return other is Vector3 && this == (Vector3)other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
        }

        /// <summary>
        /// Two decimals; Unity 4 prints one.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "({0:F2}, {1:F2}, {2:F2})", x, y, z );
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion( float x, float y, float z, float w )
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

        static Quaternion AngleAxis( float degrees, Vector3 axis )
        {
            float half = degrees * Mathf.Deg2Rad / 2;
            Vector3 v = axis * (float)Math.Sin( half );
            return new Quaternion( v.x, v.y, v.z, (float)Math.Cos( half ) );
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler( float x, float y, float z )
        {
            return AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward );
        }

        public static Quaternion Euler( Vector3 euler )
        {
            return Euler( euler.x, euler.y, euler.z );
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 r = this * Vector3.right, u = this * Vector3.up, f = this * Vector3.forward;
                float sx = Mathf.Clamp( -f.y, -1, 1 );
                float ex = (float)Math.Asin( sx ), ey, ez;
                if( Math.Abs( sx ) > 0.9999f )
                {
                    ey = (float)Math.Atan2( -r.z, r.x );
                    ez = 0;
                }
                else
                {
                    ey = (float)Math.Atan2( f.x, f.z );
                    ez = (float)Math.Atan2( r.y, u.y );
                }
                return new Vector3( Angle360( ex ), Angle360( ey ), Angle360( ez ) );
            }
        }

        static float Angle360( float radians )
        {
            float d = radians * Mathf.Rad2Deg % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion LookRotation( Vector3 forward )
        {
            if( forward.magnitude < 1E-05f )
                return identity;
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross( Vector3.up, f );
            r = r.magnitude < 1E-05f ? Vector3.right : r.normalized;
            Vector3 u = Vector3.Cross( f, r );
            float trace = r.x + u.y + f.z;
            if( trace > 0 )
            {
                float s = (float)Math.Sqrt( trace + 1 ) * 2;
                return new Quaternion( ( u.z - f.y ) / s, ( f.x - r.z ) / s, ( r.y - u.x ) / s, s / 4 );
            }
            if( r.x > u.y && r.x > f.z )
            {
                float s = (float)Math.Sqrt( 1 + r.x - u.y - f.z ) * 2;
                return new Quaternion( s / 4, ( u.x + r.y ) / s, ( f.x + r.z ) / s, ( u.z - f.y ) / s );
            }
            if( u.y > f.z )
            {
                float s = (float)Math.Sqrt( 1 + u.y - r.x - f.z ) * 2;
                return new Quaternion( ( u.x + r.y ) / s, s / 4, ( f.y + u.z ) / s, ( f.x - r.z ) / s );
            }
            float t = (float)Math.Sqrt( 1 + f.z - r.x - u.y ) * 2;
            return new Quaternion( ( f.x + r.z ) / t, ( f.y + u.z ) / t, t / 4, ( r.y - u.x ) / t );
        }

        public static Quaternion Inverse( Quaternion q )
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
        }

        internal Quaternion normalized
        {
            get
            {
                float n = (float)Math.Sqrt( x * x + y * y + z * z + w * w );
                return n < 1E-05f ? identity : new Quaternion( x / n, y / n, z / n, w / n );
            }
        }

        public static Quaternion Lerp( Quaternion a, Quaternion b, float t )
        {
            t = Mathf.Clamp01( t );
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return new Quaternion( a.x + ( sign * b.x - a.x ) * t, a.y + ( sign * b.y - a.y ) * t, a.z + ( sign * b.z - a.z ) * t, a.w + ( sign * b.w - a.w ) * t ).normalized;
        }

        public static Quaternion operator *( Quaternion a, Quaternion b )
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
        }

        public static Vector3 operator *( Quaternion q, Vector3 v )
        {
            Vector3 u = new Vector3( q.x, q.y, q.z );
            Vector3 t = Vector3.Cross( u, v ) * 2;
            return v + t * q.w + Vector3.Cross( u, t );
        }
    }

    // Row-major; its array is never changed after construction, so copies stay independent.
    public struct Matrix4x4
    {
        /// <summary>
        /// A default Matrix4x4 has no array and reads as the identity, while Unity's default matrix
        /// is all zeros.
        /// </summary>
        float[] m;

        Matrix4x4( float[] m )
        {
            this.m = m;
        }

        public float this[int row, int column]
        {
            get { return m == null ? ( row == column ? 1 : 0 ) : m[row * 4 + column]; }
        }

        public static Matrix4x4 operator *( Matrix4x4 a, Matrix4x4 b )
        {
            float[] r = new float[16];
            for( int i = 0; i < 4; i++ )
                for( int j = 0; j < 4; j++ )
                    for( int k = 0; k < 4; k++ )
                        r[i * 4 + j] += a[i, k] * b[k, j];
            return new Matrix4x4( r );
        }

        public Vector3 MultiplyPoint3x4( Vector3 p )
        {
            return MultiplyVector( p ) + new Vector3( this[0, 3], this[1, 3], this[2, 3] );
        }

        public Vector3 MultiplyVector( Vector3 v )
        {
            return new Vector3(
                this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z,
                this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z,
                this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z );
        }

        public static Matrix4x4 TRS( Vector3 pos, Quaternion q, Vector3 s )
        {
            Vector3 c0 = q * Vector3.right * s.x, c1 = q * Vector3.up * s.y, c2 = q * Vector3.forward * s.z;
            return new Matrix4x4( new float[] { c0.x, c1.x, c2.x, pos.x, c0.y, c1.y, c2.y, pos.y, c0.z, c1.z, c2.z, pos.z, 0, 0, 0, 1 } );
        }

        // The inverse of TRS( pos, q, s ).
        internal static Matrix4x4 InverseTRS( Vector3 pos, Quaternion q, Vector3 s )
        {
            Vector3 r0 = q * Vector3.right / s.x, r1 = q * Vector3.up / s.y, r2 = q * Vector3.forward / s.z;
            return new Matrix4x4( new float[] { r0.x, r0.y, r0.z, -Vector3.Dot( r0, pos ), r1.x, r1.y, r1.z, -Vector3.Dot( r1, pos ), r2.x, r2.y, r2.z, -Vector3.Dot( r2, pos ), 0, 0, 0, 1 } );
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float r, float g, float b, float a )
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color( float r, float g, float b ) : this( r, g, b, 1 )
        {
        }

        public static Color white { get { return new Color( 1, 1, 1 ); } }

        public static implicit operator Color( Color32 c )
        {
            return new Color( c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f );
        }

        public override string ToString()
        {
            return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a );
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32( byte r, byte g, byte b, byte a )
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect( float x, float y, float width, float height )
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray( Vector3 origin, Vector3 direction )
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint( float distance )
        {
            return origin + direction * distance;
        }
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane( Vector3 inNormal, Vector3 inPoint )
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot( normal, inPoint );
        }

        public float GetDistanceToPoint( Vector3 p )
        {
            return Vector3.Dot( normal, p ) + distance;
        }

        public bool Raycast( Ray ray, out float enter )
        {
            float along = Vector3.Dot( ray.direction, normal );
            if( Math.Abs( along ) < 1E-06f )
            {
                enter = 0;
                return false;
            }
            enter = -GetDistanceToPoint( ray.origin ) / along;
            return enter > 0;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180;
        public const float Rad2Deg = 180 / PI;

        public static float Sin( float f ) { return (float)Math.Sin( f ); }
        public static float Cos( float f ) { return (float)Math.Cos( f ); }
        public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
        public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
        public static float Clamp( float v, float min, float max ) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01( float v ) { return Clamp( v, 0, 1 ); }

        /// <summary>
        /// The lattice comes from a shuffle with the fixed seed 1, so the noise is the same from
        /// run to run but its values differ from Unity's.
        /// </summary>
        static readonly int[] perm = Permutation();

        static int[] Permutation()
        {
            int[] p = new int[512];
            System.Random shuffle = new System.Random( 1 );
            for( int i = 0; i < 256; i++ )
                p[i] = i;
            for( int i = 255; i > 0; i-- )
            {
                int j = shuffle.Next( i + 1 ), t = p[i];
                p[i] = p[j];
                p[j] = t;
            }
            for( int i = 0; i < 256; i++ )
                p[256 + i] = p[i];
            return p;
        }

        static float Fade( float t ) { return t * t * t * ( t * ( t * 6 - 15 ) + 10 ); }

        static float Grad( int hash, float x, float y )
        {
            return ( ( hash & 1 ) == 0 ? x : -x ) + ( ( hash & 2 ) == 0 ? y : -y );
        }

        // Gradient noise on the integer lattice, mapped into 0..1.
        public static float PerlinNoise( float x, float y )
        {
            int xi = (int)Math.Floor( x ) & 255, yi = (int)Math.Floor( y ) & 255;
            float xf = x - (float)Math.Floor( x ), yf = y - (float)Math.Floor( y );
            float u = Fade( xf ), v = Fade( yf );
            int aa = perm[perm[xi] + yi], ab = perm[perm[xi] + yi + 1];
            int ba = perm[perm[xi + 1] + yi], bb = perm[perm[xi + 1] + yi + 1];
            float bottom = Grad( aa, xf, yf ) + ( Grad( ba, xf - 1, yf ) - Grad( aa, xf, yf ) ) * u;
            float top = Grad( ab, xf, yf - 1 ) + ( Grad( bb, xf - 1, yf - 1 ) - Grad( ab, xf, yf - 1 ) ) * u;
            return Clamp01( ( bottom + ( top - bottom ) * v ) / 2 + 0.5f );
        }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from seed 0, so a run repeats unless Host.Reset is given another seed; Unity
        /// seeds its generator differently each run.
        /// </summary>
        internal static System.Random generator = new System.Random( 0 );

        /// <summary>
        /// Always below 1, since NextDouble never reaches 1, while Unity's Random.value can return
        /// 1.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        // Min inclusive, max exclusive; swapped bounds still give values between them.
        public static int Range( int min, int max )
        {
            return min + (int)Math.Floor( generator.NextDouble() * ( max - min ) );
        }
    }
}
