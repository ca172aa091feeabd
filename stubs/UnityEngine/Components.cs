// Stand-in for the Unity 4 engine's components and assets (UnityEngine): cameras, renderers, meshes,
// bodies, colliders, animation and sound. Nothing is drawn or heard; each keeps and computes what
// the scripts in src/, the example and the tests ask of it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public static Camera main
        {
            get { return FindObjectsOfType( typeof( Camera ) ).Cast<Camera>().FirstOrDefault( c => c.enabled && c.tag == "MainCamera" ); }
        }

        Vector3 ViewScale()
        {
            float t = (float)Math.Tan( fieldOfView * Mathf.Deg2Rad / 2 );
            return new Vector3( t * Screen.width / Screen.height, t, 1 );
        }

        public Vector3 WorldToScreenPoint( Vector3 position )
        {
            Vector3 local = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
            Vector3 s = ViewScale();
            return new Vector3( ( local.x / ( local.z * s.x ) + 1 ) * Screen.width / 2, ( local.y / ( local.z * s.y ) + 1 ) * Screen.height / 2, local.z );
        }

        public Ray ScreenPointToRay( Vector3 position )
        {
            Vector3 s = ViewScale();
            Vector3 direction = new Vector3( ( position.x * 2 / Screen.width - 1 ) * s.x, ( position.y * 2 / Screen.height - 1 ) * s.y, 1 );
            return new Ray( transform.position, transform.rotation * direction );
        }
    }

    public class Light : Behaviour
    {
    }

    public class Projector : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] materials = new Material[0];

        /// <summary>
        /// Unity hands each renderer its own copy of the material on first read; this getter gives
        /// the stored material itself, so a change shows wherever that material is used.
        /// </summary>
        public Material material
        {
            get
            {
                if( materials.Length == 0 )
                    materials = new Material[] { new Material() };
                return materials[0];
            }
            set { materials = new Material[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D( int width, int height )
        {
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32( Color32[] colors, int miplevel )
        {
            pixels = (Color32[])colors.Clone();
        }

        // Uploads to the graphics card, which this stand-in has not.
        public void Apply()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>
        /// Unity's mesh property copies the shared mesh on first read; here it is the shared mesh
        /// itself.
        /// </summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };

        public int subMeshCount { get { return subMeshes.Count; } }

        public int[] triangles
        {
            get { return subMeshes.SelectMany( t => t ).ToArray(); }
            set { subMeshes = new List<int[]> { value }; }
        }

        public int[] GetTriangles( int submesh )
        {
            return subMeshes[submesh];
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        /// <summary>
        /// The velocity changes at once, and Force scales by Time.deltaTime, unlike Unity, which
        /// applies the force at its next physics step with the fixed time step.
        /// </summary>
        public void AddForce( Vector3 force, ForceMode mode )
        {
            if( isKinematic )
                return;
            switch( mode )
            {
                case ForceMode.Force:
                    velocity += force / mass * Time.deltaTime;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.deltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
            }
        }

        // Pushes away from the centre, lowered by the upwards modifier, weaker toward the radius.
        public void AddExplosionForce( float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier )
        {
            float distance = Vector3.Distance( transform.position, explosionPosition );
            if( distance > explosionRadius )
                return;
            Vector3 away = ( transform.position - ( explosionPosition - Vector3.up * upwardsModifier ) ).normalized;
            AddForce( away * explosionForce * ( 1 - distance / explosionRadius ), ForceMode.Force );
        }
    }

    // Physics.Linecast tests a collider's axis-aligned box around Center() with half size Extents().
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Vector3 Center()
        {
            return transform.position;
        }

        internal virtual Vector3 Extents()
        {
            return Vector3.zero;
        }

        internal Vector3 Scale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3( Math.Abs( s.x ), Math.Abs( s.y ), Math.Abs( s.z ) );
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center()
        {
            return transform.localToWorldMatrix.MultiplyPoint3x4( center );
        }

        internal override Vector3 Extents()
        {
            return Vector3.Scale( Scale(), size ) / 2;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center()
        {
            return transform.localToWorldMatrix.MultiplyPoint3x4( center );
        }

        internal override Vector3 Extents()
        {
            Vector3 s = Scale();
            return Vector3.one * radius * Math.Max( s.x, Math.Max( s.y, s.z ) );
        }
    }

    public class Collision
    {
        // Made by the host, which sends the physics messages.
        public Collision( Collider collider )
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class AnimationState
    {
        public float speed = 1;
        public float weight = 1;
        public float time;
        public float length = 1;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if( !states.TryGetValue( name, out state ) )
                    states[name] = state = new AnimationState();
                return state;
            }
        }

        // A state that already plays goes on without restarting.
        public bool Play( string animation )
        {
            if( !IsPlaying( animation ) )
            {
                playing = this[animation];
                playing.time = 0;
            }
            return true;
        }

        /// <summary>
        /// Switches at once; Unity fades between the two animations.
        /// </summary>
        public void CrossFade( string animation )
        {
            Play( animation );
        }

        public void Rewind( string animation )
        {
            this[animation].time = 0;
        }

        public bool IsPlaying( string animation )
        {
            return playing == this[animation] && playing.time < playing.length;
        }

        internal void Advance( float deltaTime )
        {
            if( playing != null )
                playing.time += deltaTime * playing.speed;
        }

        internal override Component Copy()
        {
            Animation copy = (Animation)base.Copy();
            copy.states = new Dictionary<string, AnimationState>();
            copy.playing = null;
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        internal List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Stays true until Stop is called; in Unity it turns false when a clip that does not loop
        /// ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add( clip );
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// volumeScale is ignored; the clip is only recorded.
        /// </summary>
        public void PlayOneShot( AudioClip clip, float volumeScale )
        {
            played.Add( clip );
        }

        internal override Component Copy()
        {
            AudioSource copy = (AudioSource)base.Copy();
            copy.played = new List<AudioClip>();
            return copy;
        }
    }
}
