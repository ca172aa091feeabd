// Stand-in for the Unity 4 engine's services (UnityEngine): time, input, screen, physics queries,
// saved preferences, quality settings, levels, vibration and the immediate-mode GUI. The host side
// (Host.cs) sets what a device would; only the members that src/, the example and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum Space { World, Self }

    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static Vector3 acceleration { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    public static class Debug
    {
        public static void Log( object message )
        {
            Console.WriteLine( message );
        }

        /// <summary>
        /// Draws nothing here, where Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine( Vector3 start, Vector3 end )
        {
        }
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator LayerMask( int mask )
        {
            return new LayerMask { mask = mask };
        }

        public static implicit operator int( LayerMask layerMask )
        {
            return layerMask.mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~4;

        public static bool Linecast( Vector3 start, Vector3 end )
        {
            RaycastHit hit;
            return Linecast( start, end, out hit, DefaultRaycastLayers );
        }

        public static bool Linecast( Vector3 start, Vector3 end, int layerMask )
        {
            RaycastHit hit;
            return Linecast( start, end, out hit, layerMask );
        }

        public static bool Linecast( Vector3 start, Vector3 end, out RaycastHit hitInfo )
        {
            return Linecast( start, end, out hitInfo, DefaultRaycastLayers );
        }

        // The nearest box of an enabled collider that the segment enters; a box that holds the
        // start point is not hit.
        static bool Linecast( Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask )
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            Vector3 d = end - start;
            foreach( Collider c in Object.FindObjectsOfType( typeof( Collider ) ) )
            {
                if( !c.enabled || ( layerMask & ( 1 << c.gameObject.layer ) ) == 0 )
                    continue;
                Vector3 min = c.Center() - c.Extents(), max = c.Center() + c.Extents();
                bool inside = true;
                float enter = 0, exit = 1;
                for( int i = 0; i < 3; i++ )
                {
                    inside &= start[i] > min[i] && start[i] < max[i];
                    if( Math.Abs( d[i] ) < 1E-07f )
                    {
                        if( start[i] < min[i] || start[i] > max[i] )
                            exit = -1;
                        continue;
                    }
                    float a = ( min[i] - start[i] ) / d[i], b = ( max[i] - start[i] ) / d[i];
                    enter = Math.Max( enter, Math.Min( a, b ) );
                    exit = Math.Min( exit, Math.Max( a, b ) );
                }
                if( !inside && enter <= exit && enter < nearest )
                {
                    nearest = enter;
                    hitInfo.point = start + d * enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    // Kept in memory; Save writes them to the host's file, which the first use after a reset reads.
    public static class PlayerPrefs
    {
        internal static string path;
        static Dictionary<string, object> prefs;

        internal static void Forget( string file )
        {
            path = file;
            prefs = null;
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if( prefs == null )
                {
                    prefs = new Dictionary<string, object>();
                    if( File.Exists( path ) )
                    {
                        foreach( string[] entry in File.ReadAllLines( path ).Select( line => line.Split( '\t' ) ) )
                            prefs[entry[1]] = entry[0] == "int" ? (object)int.Parse( entry[2] ) : entry[2];
                    }
                }
                return prefs;
            }
        }

        public static bool HasKey( string key )
        {
            return Prefs.ContainsKey( key );
        }

        public static int GetInt( string key )
        {
            object value;
            return Prefs.TryGetValue( key, out value ) && value is int ? (int)value : 0;
        }

        public static string GetString( string key )
        {
            object value;
            return Prefs.TryGetValue( key, out value ) && value is string ? (string)value : "";
        }

        public static void SetInt( string key, int value )
        {
            Prefs[key] = value;
        }

        public static void SetString( string key, string value )
        {
            Prefs[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines( path, Prefs.Select( p => ( p.Value is int ? "int" : "string" ) + "\t" + p.Key + "\t" + p.Value ) );
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static int pixelLightCount { get; set; }
    }

    public static class Application
    {
        internal static int levelToLoad = -1;

        public static int loadedLevel { get; internal set; }

        // The level loads at the end of the frame.
        public static void LoadLevel( int index )
        {
            levelToLoad = index;
        }

        public static void Quit()
        {
            // Only sets a flag for the host to read, where Unity ends the player.
            Host.quit = true;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Host.vibrations++;
        }
    }

    public class GUIStyle
    {
    }

    // What OnGUI puts up is recorded for the frame: that record is the screen.
    public static class GUI
    {
        public static string TextField( Rect position, string text, GUIStyle style )
        {
            Host.screen.Add( Tuple.Create( position, text ) );
            // Returns the text unchanged, since no typing reaches it; Unity returns the text as
            // the user edited it. The style is ignored.
            return text;
        }

        public static void Label( Rect position, string text )
        {
            Host.screen.Add( Tuple.Create( position, text ) );
        }
    }

    public sealed class WaitForSeconds
    {
        /// <summary>
        /// The seconds are ignored here. In Unity, a coroutine that yields this waits that long in
        /// scaled time.
        /// </summary>
        public WaitForSeconds( float seconds )
        {
        }
    }
}
