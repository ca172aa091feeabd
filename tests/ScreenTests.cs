using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Names of the Settings fields holding each label, read by reflection, in the order the option
    /// checks list them.
    /// </summary>
    static readonly string[] labels = { "aaText", "maxTexText", "anisoText", "pixelText", "bgText", "vibText", "comText" };

    static Settings Options()
    {
        GameObject options = Level.Make( "Options" );
        options.AddComponent<MessageHandlerGUI>();
        Settings settings = options.AddComponent<Settings>();
        settings.messageTone = options.AddComponent<AudioSource>();
        foreach( string label in labels )
            typeof( Settings ).GetField( label ).SetValue( settings, Level.Make( label ).AddComponent<SpriteText>() );
        settings.defaultNameEntry = Level.Make( "Name" ).AddComponent<UITextField>();
        return settings;
    }

    static string Label( Settings settings, string label )
    {
        return ( (SpriteText)typeof( Settings ).GetField( label ).GetValue( settings ) ).Text;
    }

    /// <summary>
    /// A fresh file per test, so keys saved by other tests never show up.
    /// </summary>
    static string NewPrefsFile()
    {
        return Path.Combine( Path.GetTempPath(), Guid.NewGuid() + ".prefs" );
    }

    [Fact]
    public void TheTitleShowsItsTextsAndAnyTapLoadsLevelOne()
    {
        Level.Reset();
        Level.Make( "Title" ).AddComponent<TitleDisplay>();
        Level.Run( 0.1f );
        Assert.Equal( 4, Host.screen.Count );
        Assert.Equal( new[] { "", "presents" }, Level.Shown().Take( 2 ) );
        Assert.Equal( Tuple.Create( new Rect( 550, 462, 350, 30 ), "Press mouse button to continue" ), Host.screen[3] );
        Assert.Equal( 0, Application.loadedLevel );
        Host.Tap();
        Host.Frame( Level.Step );
        Assert.Equal( 1, Application.loadedLevel );
        // Loading level one leaves no objects from the title behind.
        Assert.Empty( UnityEngine.Object.FindObjectsOfType( typeof( GameObject ) ) );
    }

    [Fact]
    public void TheOptionsLoadSavedLevelsApplyThemAndSaveWhatTheButtonsSet()
    {
        Level.Reset();
        Host.prefsPath = NewPrefsFile();
        PlayerPrefs.SetInt( "AALevel", 1 );
        PlayerPrefs.SetInt( "TexLevel", 2 );
        PlayerPrefs.SetInt( "BGLevel", 0 );
        PlayerPrefs.SetString( "Default Name", "Ada" );
        PlayerPrefs.Save();
        Host.prefsPath = Host.prefsPath;
        GameObject backgrounds = Level.Make( "BG_Clouds" );
        GameObject cloud = Level.Make( "Cloud" );
        cloud.transform.parent = backgrounds.transform;
        GameObject square = Level.Make( "Vector Square" );
        Settings settings = Options();
        Host.Frame( Level.Step );
        // Keys that were saved show their levels; VibLevel, ComLevel, AnisoLevel and PixelLevel,
        // never set, show their defaults.
        Assert.Equal( new[] { "AA Enabled", "Quarter Size", "Forced", "Pixel Lights Enabled", "Backgrounds Disabled", "Vibration On", "Commentary On" }, labels.Select( l => Label( settings, l ) ) );
        Assert.Equal( "Ada", settings.defaultNameEntry.Text );
        Assert.Equal( 1, PlayerPrefs.GetInt( "VibLevel" ) );
        Assert.Equal( 1, PlayerPrefs.GetInt( "ComLevel" ) );
        // AA level 1 gives 2 samples, texture level 2 a limit of 2, and pixel lights on a count of
        // 1.
        Assert.Equal( new[] { 2, 2, 1 }, new[] { QualitySettings.antiAliasing, QualitySettings.masterTextureLimit, QualitySettings.pixelLightCount } );
        Assert.Equal( AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering );
        // Backgrounds off hides BG_Clouds, its child and the vector square.
        Assert.False( backgrounds.active || cloud.active || square.active );
        Assert.Equal( new[] { "Settings applied" }, Level.Shown() );

        settings.SendMessage( "SetAA", null );
        settings.SendMessage( "SetAA", null );
        Host.Frame( Level.Step );
        Assert.Equal( "AA Disabled", settings.aaText.Text );
        Assert.Equal( new[] { "No Anti-Aliasing, the fastest setting" }, Level.Shown() );
        Assert.Equal( 3, Host.Played( settings.messageTone ).Count );
        settings.gameObject.SendMessage( "ApplySettings" );
        // Button presses change only labels and prefs; quality changes wait for ApplySettings.
        Assert.Equal( 0, QualitySettings.antiAliasing );
        settings.SendMessage( "SetBGLevel", null );
        settings.SendMessage( "SetBGLevel", null );
        settings.gameObject.SendMessage( "ApplySettings" );
        Assert.True( backgrounds.active && cloud.active && square.active );

        settings.defaultNameEntry.Text = "Bo";
        ( (UITextField)settings.defaultNameEntry ).Commit();
        settings.gameObject.SendMessage( "SaveSettings" );
        Host.prefsPath = Host.prefsPath;
        Assert.Equal( 0, PlayerPrefs.GetInt( "AALevel" ) );
        Assert.Equal( "Bo", PlayerPrefs.GetString( "Default Name" ) );
        settings.gameObject.SendMessage( "QuitGame" );
        Assert.True( Host.quit );
    }

    [Theory]
    [InlineData( "SetAA", "AALevel", "aaText", "AA Disabled,AA Enabled,AA Disabled", "0,1,0" )]
    [InlineData( "SetMaxTex", "TexLevel", "maxTexText", "Full Size,Half Size,Quarter Size,Full Size", "0,1,2,0" )]
    [InlineData( "SetAnisoLevel", "AnisoLevel", "anisoText", "Forced,Disabled,On,Forced", "2,0,1,2" )]
    [InlineData( "SetPixelLevel", "PixelLevel", "pixelText", "Pixel Lights Enabled,Pixel Lights Disabled,Pixel Lights Enabled", "1,0,1" )]
    [InlineData( "SetBGLevel", "BGLevel", "bgText", "Backgrounds Enabled,Backgrounds Disabled,Backgrounds Enabled", "1,0,1" )]
    [InlineData( "SetVibLevel", "VibLevel", "vibText", "Vibration On,Vibration Off,Vibration On", "1,0,1" )]
    [InlineData( "SetComLevel", "ComLevel", "comText", "Commentary On,Commentary Off,Commentary On", "1,0,1" )]
    public void EachOptionButtonCyclesItsLabelAndSavedKey( string button, string key, string label, string shown, string saved )
    {
        Level.Reset();
        Host.prefsPath = NewPrefsFile();
        Settings settings = Options();
        Host.Frame( Level.Step );
        // The saved value and the label text expected after each press, kept in step.
        int[] values = saved.Split( ',' ).Select( int.Parse ).ToArray();
        string[] texts = shown.Split( ',' );
        for( int i = 0; i < values.Length; i++ )
        {
            settings.gameObject.SendMessage( button );
            Assert.Equal( texts[i], Label( settings, label ) );
            Assert.Equal( values[i], PlayerPrefs.GetInt( key ) );
        }
    }

    [Fact]
    public void WithoutAPixelLabelThePixelButtonDoesNothing()
    {
        Level.Reset();
        Host.prefsPath = NewPrefsFile();
        Settings settings = Options();
        settings.pixelText = null;
        Host.Frame( Level.Step );
        settings.gameObject.SendMessage( "SetPixelLevel" );
        // With no label to update, the press saves nothing.
        Assert.False( PlayerPrefs.HasKey( "PixelLevel" ) );
    }

    [Fact]
    public void TheLevelOneBackgroundScrollsItsTextureAndWrapsCloudsPast250()
    {
        Level.Reset();
        GameObject[] clouds = Enumerable.Range( 0, 3 ).Select( i => Level.Make( "Cloud", "Clouds" ) ).ToArray();
        GameObject sky = Level.Make( "Sky" );
        sky.AddComponent<MeshRenderer>();
        sky.AddComponent<Level1BGHandler>();
        Host.Frame( Level.Step );
        foreach( GameObject cloud in clouds )
        {
            Vector3 p = cloud.transform.position;
            // Clouds start scattered within these ranges.
            Assert.True( p.x >= -300 && p.x <= 30 && p.y >= -210 && p.y <= -5 && p.z >= -79.55f && p.z <= 200.45f );
        }
        clouds[0].transform.position = new Vector3( 0, -10, 249.8f );
        Vector3 second = clouds[1].transform.position;
        Host.Frame( Level.Step );
        // Clouds move 0.45 in z each frame; 249.8 passes 250 and wraps to -100, while the others
        // simply advance.
        Assert.Equal( -100, clouds[0].transform.position.z );
        Assert.Equal( second.z + 0.45f, clouds[1].transform.position.z, 3 );
        // The sky texture scrolls 0.0004 per frame, 0.02 per second.
        Assert.Equal( -0.0004f, sky.renderer.material.mainTextureOffset.y, 6 );
    }

    [Fact]
    public void NoiseParticlesDrawIntoTheTextureAndLeaveFadingTrails()
    {
        Level.Reset();
        GameObject plane = Level.Make( "Noise" );
        plane.AddComponent<MeshRenderer>();
        plane.AddComponent<NoiseParticles>();
        Host.Frame( Level.Step );
        Texture2D texture = (Texture2D)plane.renderer.material.mainTexture;
        Color32[] first = texture.GetPixels32();
        // Particles this frame have alpha 1; on the first frame every other pixel has no blue.
        int[] drawn = Enumerable.Range( 0, first.Length ).Where( i => first[i].a == 1 ).ToArray();
        Assert.True( drawn.Length > 3000 );
        Assert.All( first, c => Assert.True( c.a == 1 || c.b == 0 ) );

        Host.Frame( Level.Step );
        Color32[] second = texture.GetPixels32();
        Assert.NotEqual( drawn, Enumerable.Range( 0, second.Length ).Where( i => second[i].a == 1 ) );
        Color32[] trails = second.Where( c => c.a == 0 && c.b > 0 ).ToArray();
        Assert.NotEmpty( trails );
        // Trails from the last frame keep some blue but less than fresh particles.
        Assert.True( trails.Average( c => c.b ) < drawn.Average( i => first[i].b ) );
    }

    [Fact]
    public void TheIsometricGridsAreColouredByTheirDistanceFromThePointer()
    {
        Level.Reset();
        MoreIsometric iso = Level.Make( "Vector Square" ).AddComponent<MoreIsometric>();
        iso.lineMaterial = new Material();
        Host.Frame( Level.Step );
        IsoWorld world = iso.isoWorld;
        Assert.Same( iso.lineMaterial, world.brushLine[9, 9].material );
        // The line nearest the pointer has alpha 200/255, and alpha falls away with distance from
        // it.
        Assert.Equal( 200 / 255f, world.brushLine[9, 9].color.a, 3 );
        Assert.Equal( 0, world.brushLine2[9, 9].color.a, 3 );
        Assert.Equal( 0, world.brushLine[0, 0].color.a, 3 );
        Assert.Equal( 200 / 255f, world.brushLine2[0, 0].color.a, 3 );
        Assert.Equal( new Vector3( 388, 340, 0 ), world.brushLine[9, 9].drawn[0] );
        // Cell [9, 9] of each grid lies 100 above or below the pointer line at y 240.
        Assert.Equal( new Vector3( 388, 140, 0 ), world.brushLine2[9, 9].drawn[0] );
        Assert.Equal( new Vector3( 388, 240, 0 ), world.brushLineMouse.drawn[0] );
        Assert.Equal( new Color( 1, 1, 0, 128 / 255f ).ToString(), world.brushLineMouse.color.ToString() );

        Host.Point( new Vector3( 60, 30, 0 ) );
        Host.Frame( Level.Step );
        Assert.Equal( 200 / 255f, world.brushLine[14, 9].color.a, 3 );
        // Moving the pointer moves the brightest cell with it.
        Assert.True( world.brushLine[9, 9].color.a < 0.6f );
    }

    static GameObject Part( GameObject parent, Vector3 local, Material material )
    {
        GameObject part = Level.Make( "Part" );
        part.transform.parent = parent.transform;
        part.transform.localPosition = local;
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { Vector3.zero, new Vector3( 1, 0, 0 ), new Vector3( 0, 1, 0 ) };
        mesh.triangles = new[] { 0, 1, 2 };
        part.AddComponent<MeshFilter>().sharedMesh = mesh;
        part.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
        return part;
    }

    [Fact]
    public void CombiningMergesTheChildrenOfOneMaterialOntoItselfAndHidesThem()
    {
        Level.Reset();
        GameObject parent = Level.Make( "Combined", "Untagged", new Vector3( 10, 0, 0 ) );
        Material material = new Material();
        GameObject[] parts = { Part( parent, new Vector3( 1, 0, 0 ), material ), Part( parent, new Vector3( 0, 2, 0 ), material ) };
        parent.AddComponent<CombineChildren>();
        Host.Frame( Level.Step );
        Mesh mesh = parent.GetComponent<MeshFilter>().mesh;
        // Each part's triangle is offset by its local position in the parent, not its world one;
        // parent x 10 does not appear.
        Assert.Equal( new[] { new Vector3( 1, 0, 0 ), new Vector3( 2, 0, 0 ), new Vector3( 1, 1, 0 ), new Vector3( 0, 2, 0 ), new Vector3( 1, 2, 0 ), new Vector3( 0, 3, 0 ) }, mesh.vertices );
        Assert.Equal( new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles );
        Assert.Same( material, parent.renderer.material );
        Assert.True( parent.renderer.enabled );
        Assert.All( parts, p => Assert.False( p.renderer.enabled ) );
    }

    [Fact]
    public void CombiningSeveralMaterialsMakesOneChildEach()
    {
        Level.Reset();
        GameObject parent = Level.Make( "Combined" );
        Part( parent, Vector3.zero, new Material() );
        Part( parent, new Vector3( 0, 0, 5 ), new Material() );
        parent.AddComponent<CombineChildren>();
        Host.Frame( Level.Step );
        // With two materials the parent gets no mesh; each material gets a child named "Combined
        // mesh".
        Assert.Null( parent.GetComponent<MeshFilter>() );
        Component[] combined = parent.GetComponentsInChildren( typeof( MeshFilter ) ).Where( f => f.name == "Combined mesh" ).ToArray();
        Assert.Equal( 2, combined.Length );
        Assert.Contains( combined, f => ( (MeshFilter)f ).mesh.vertices[0] == new Vector3( 0, 0, 5 ) );
        Assert.All( combined, f => Assert.True( f.renderer.enabled ) );
    }
}
