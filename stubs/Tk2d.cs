// Stand-in for 2D Toolkit (tk2d): a sprite is its colour, a text mesh its text and colour, an
// animator the name of the clip it plays. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : Component
{
    public Color color = new Color(1, 1, 1, 1);
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : Component
{
    public string text = "";
    public Color color = new Color(1, 1, 1, 1);
}

public class tk2dSpriteAnimator : Component
{
    public string clip;
    public void Play(string name) => clip = name;
}

// A press and then a release on its collider send messageName to targetObject at the release.
public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName;

    void OnMouseUp()
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) && hit.transform == transform)
            targetObject.SendMessage(messageName);
    }
}
