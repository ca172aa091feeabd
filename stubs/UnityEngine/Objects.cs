// Stand-in for the Unity 4 engine's object model (UnityEngine): objects, GameObjects, their
// components and the scene that holds them. Only the members that src/, the example and the tests
// call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static List<GameObject> Active()
        {
            return objects.Where( go => go.activeInHierarchy ).ToList();
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool( Object o )
        {
            // Only null gives false here. In Unity a destroyed object also compares as false.
            return !ReferenceEquals( o, null );
        }

        public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
        {
            // Only a GameObject can be passed here: anything else fails the cast, where Unity also
            // clones a component's object. The copy also keeps the original's name, where Unity
            // adds "(Clone)".
            GameObject copy = ( (GameObject)original ).Clone( null );
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static Object FindObjectOfType( Type type )
        {
            return FindObjectsOfType( type ).FirstOrDefault();
        }

        // Sees active objects only; the array's runtime type is the type asked for.
        public static Object[] FindObjectsOfType( Type type )
        {
            List<Object> found = new List<Object>();
            foreach( GameObject go in Scene.Active() )
            {
                if( type == typeof( GameObject ) )
                    found.Add( go );
                else
                    found.AddRange( go.components.Where( type.IsInstanceOfType ) );
            }
            Object[] result = (Object[])Array.CreateInstance( type, found.Count );
            found.CopyTo( result );
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject( string name )
        {
            this.name = name;
            AddComponent( typeof( Transform ) );
            Scene.objects.Add( this );
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public bool active
        {
            get { return activeInHierarchy; }
            set { activeSelf = value; }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
        }

        public void SetActiveRecursively( bool state )
        {
            activeSelf = state;
            foreach( Transform child in transform.children )
                child.gameObject.SetActiveRecursively( state );
        }

        public Component AddComponent( Type componentType )
        {
            // Nothing is called on the new component here, where Unity runs Awake and OnEnable of
            // a MonoBehaviour straight away.
            Component c = (Component)Activator.CreateInstance( componentType );
            c.gameObject = this;
            components.Add( c );
            return c;
        }

        public Component AddComponent( string className )
        {
            // Only UnityEngine types of this assembly are found. An unknown name gives a null
            // type, which Activator rejects, where Unity also looks up script classes by name.
            return AddComponent( EngineType( className ) );
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent( typeof( T ) );
        }

        public Component GetComponent( Type type )
        {
            return components.FirstOrDefault( type.IsInstanceOfType );
        }

        public Component GetComponent( string type )
        {
            return GetComponent( EngineType( type ) );
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent( typeof( T ) );
        }

        public Component[] GetComponentsInChildren( Type type )
        {
            List<Component> found = components.Where( type.IsInstanceOfType ).ToList();
            foreach( Transform child in transform.children )
            {
                if( child.gameObject.activeInHierarchy )
                    found.AddRange( child.gameObject.GetComponentsInChildren( type ) );
            }
            return found.ToArray();
        }

        static Type EngineType( string className )
        {
            return typeof( Component ).Assembly.GetType( "UnityEngine." + className );
        }

        public static GameObject[] FindGameObjectsWithTag( string tag )
        {
            // An undefined tag just gives an empty array here, where Unity throws.
            return Scene.Active().Where( go => go.tag == tag ).ToArray();
        }

        public static GameObject FindGameObjectWithTag( string tag )
        {
            return FindGameObjectsWithTag( tag ).FirstOrDefault();
        }

        public void SendMessage( string methodName )
        {
            // With no method of that name, nothing happens here, where Unity's default logs an
            // error.
            foreach( MonoBehaviour b in components.OfType<MonoBehaviour>().ToList() )
                b.Call( methodName );
        }

        public void SendMessage( string methodName, object value )
        {
            foreach( MonoBehaviour b in components.OfType<MonoBehaviour>().ToList() )
                b.Call( methodName, value );
        }

        internal GameObject Clone( Transform parent )
        {
            GameObject copy = new GameObject( name ) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach( Component c in components.Skip( 1 ) )
            {
                Component clone = c.Copy();
                clone.gameObject = copy;
                copy.components.Add( clone );
            }
            foreach( Transform child in transform.children.ToList() )
                child.gameObject.Clone( copy.transform );
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public Camera camera { get { return gameObject.camera; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Component GetComponent( Type type )
        {
            return gameObject.GetComponent( type );
        }

        public Component GetComponent( string type )
        {
            return gameObject.GetComponent( type );
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component[] GetComponentsInChildren( Type type )
        {
            return gameObject.GetComponentsInChildren( type );
        }

        public void SendMessage( string methodName, object value )
        {
            gameObject.SendMessage( methodName, value );
        }

        internal virtual Component Copy()
        {
            // A shallow copy: references to objects in the cloned hierarchy still point at the
            // originals, where Unity's Instantiate remaps them to the copies.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable as Unity's property
        /// does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

        internal bool started;

        // Calls each method of that name, private ones too, with the value or with no parameter.
        internal void Call( string methodName, params object[] value )
        {
            Tuple<Type, string> key = Tuple.Create( GetType(), methodName );
            MethodInfo[] found;
            if( !methods.TryGetValue( key, out found ) )
                methods[key] = found = GetType().GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ).Where( m => m.Name == methodName ).ToArray();
            foreach( MethodInfo m in found )
            {
                int count = m.GetParameters().Length;
                if( count <= value.Length )
                    m.Invoke( this, BindingFlags.DoNotWrapExceptions, null, count == 0 ? null : value, null );
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value.normalized; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return localToWorldMatrix.MultiplyPoint3x4( Vector3.zero ); }
            set { localPos = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4( value ); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = ( parentTransform == null ? value : Quaternion.Inverse( parentTransform.rotation ) * value ).normalized; }
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale( parentTransform.lossyScale, localScl ); }
        }

        // Keeps the world pose.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if( parentTransform != null )
                    parentTransform.children.Remove( this );
                parentTransform = value;
                if( value != null )
                    value.children.Add( this );
                position = p;
                rotation = r;
                localScl = value == null ? s : new Vector3( s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z );
            }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS( localPos, localRot, localScl );
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.InverseTRS( localPos, localRot, localScl );
                return parentTransform == null ? local : local * parentTransform.worldToLocalMatrix;
            }
        }

        public void Translate( float x, float y, float z )
        {
            position += rotation * new Vector3( x, y, z );
        }

        public void Rotate( float xAngle, float yAngle, float zAngle )
        {
            Rotate( xAngle, yAngle, zAngle, Space.Self );
        }

        public void Rotate( float xAngle, float yAngle, float zAngle, Space relativeTo )
        {
            if( relativeTo == Space.Self )
                localRotation = localRot * Quaternion.Euler( xAngle, yAngle, zAngle );
            else
                rotation = Quaternion.Euler( xAngle, yAngle, zAngle ) * rotation;
        }

        public void LookAt( Vector3 worldPosition )
        {
            rotation = Quaternion.LookRotation( worldPosition - position );
        }
    }

    [AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and AddComponent never adds it, unlike Unity, which adds required
        /// components along with the one asked for.
        /// </summary>
        public RequireComponent( Type requiredComponent )
        {
        }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu( string menuName )
        {
        }
    }
}
