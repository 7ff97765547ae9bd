// Stand-in for 2D Toolkit (tk2d): sprites, sliced sprites, text meshes and sprite animators keep
// what the scripts set, for the host to show; tk2dButton is its tap-to-message button. Only what
// the game's scripts and the example host call.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public string spriteName;
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clipName;
    public void Play(string name) { clipName = name; }
}

/// <summary>
/// A tap counts when the object's BoxCollider is enabled and under it both as it presses and as it
/// lifts; then messageName goes to targetObject after that frame's Updates.
/// </summary>
public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName;
    bool pressed;
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            pressed = Hit();
        }
        if (Input.GetMouseButtonUp(0) && pressed && Hit()) {
            Engine.later.Add(() => targetObject.SendMessage(messageName));
        }
    }
    bool Hit() {
        BoxCollider box = GetComponent<BoxCollider>();
        Vector3 tap = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        return box.enabled && System.Math.Abs(tap.x) <= box.size.x / 2f && System.Math.Abs(tap.y) <= box.size.y / 2f;
    }
}
