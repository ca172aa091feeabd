// Small working replacement for the EZ GUI plug-in: the panel, label and text field members that
// Settings uses. Nothing is drawn; a label keeps its text.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class SpriteText : MonoBehaviour
{
    public string Text { get; set; }
}

public interface IKeyFocusable
{
    string Content { get; }
}

public delegate void TextCommitDelegate( IKeyFocusable control );

public class UITextField : MonoBehaviour, IKeyFocusable
{
    TextCommitDelegate commitDelegate;

    public string Text { get; set; }

    public string Content { get { return Text; } }

    public void SetCommitDelegate( TextCommitDelegate del )
    {
        commitDelegate = del;
    }

    // The host's part: the player confirms the text.
    public void Commit()
    {
        if( commitDelegate != null )
            commitDelegate( this );
    }
}
