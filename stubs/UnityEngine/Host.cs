// Host side of the engine stand-in: the part Unity itself plays around the scripts. The example and
// the tests play the host through it: reset, device input, one frame at a time, and what came out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        // What OnGUI showed in the last frame.
        public static readonly List<Tuple<Rect, string>> screen = new List<Tuple<Rect, string>>();

        public static int vibrations { get; internal set; }
        public static bool quit { get; internal set; }

        public static string prefsPath
        {
            get { return PlayerPrefs.path; }
            set { PlayerPrefs.Forget( value ); }
        }

        // Empties the scene and sets time, input, screen, preferences in memory and chance back.
        public static void Reset( int seed = 0 )
        {
            Scene.objects.Clear();
            Time.deltaTime = Time.time = 0;
            Time.timeScale = 1;
            Input.acceleration = Input.mousePosition = Vector3.zero;
            Input.anyKeyDown = false;
            SetScreen( 800, 480 );
            PlayerPrefs.Forget( Path.Combine( AppContext.BaseDirectory, "PlayerPrefs.txt" ) );
            Random.generator = new System.Random( seed );
            screen.Clear();
            vibrations = 0;
            quit = false;
            Application.loadedLevel = 0;
            Application.levelToLoad = -1;
        }

        public static void SetScreen( int width, int height )
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void Tilt( Vector3 acceleration )
        {
            Input.acceleration = acceleration;
        }

        public static void Point( Vector3 mousePosition )
        {
            Input.mousePosition = mousePosition;
        }

        // A key or tap, seen as Input.anyKeyDown during the next frame.
        public static void Tap()
        {
            Input.anyKeyDown = true;
        }

        public static IList<AudioClip> Played( AudioSource source )
        {
            return source.played;
        }

        // One frame: Start where due, FixedUpdate, the physics step, Update, LateUpdate, animation
        // time and OnGUI, for the objects that were in the scene when it began.
        public static void Frame( float delta )
        {
            Time.deltaTime = delta * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Component> components = Scene.objects.SelectMany( go => go.components ).ToList();
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach( MonoBehaviour b in behaviours.Where( Runs ) )
            {
                if( !b.started )
                {
                    b.started = true;
                    b.Call( "Start" );
                }
            }
            Send( behaviours, "FixedUpdate" );
            foreach( Rigidbody body in components.OfType<Rigidbody>() )
            {
                if( body.gameObject.activeInHierarchy && !body.isKinematic )
                    body.transform.position += body.velocity * Time.deltaTime;
            }
            Send( behaviours, "Update" );
            Send( behaviours, "LateUpdate" );
            foreach( Animation a in components.OfType<Animation>() )
            {
                if( a.gameObject.activeInHierarchy && a.enabled )
                    a.Advance( Time.deltaTime );
            }
            screen.Clear();
            Send( behaviours, "OnGUI" );
            Input.anyKeyDown = false;
            if( Application.levelToLoad >= 0 )
            {
                Application.loadedLevel = Application.levelToLoad;
                Application.levelToLoad = -1;
                Scene.objects.Clear();
            }
        }

        static bool Runs( MonoBehaviour b )
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        // Each call checks again, since an earlier one may have switched the object off.
        static void Send( List<MonoBehaviour> behaviours, string message )
        {
            foreach( MonoBehaviour b in behaviours )
            {
                if( Runs( b ) && b.started )
                    b.Call( message );
            }
        }
    }
}
