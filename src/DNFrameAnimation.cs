using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite frames shown on this object's SpriteRenderer. GotoAndPlay plays from a frame to the last
/// one, then the animation rests on the first frame.
/// </summary>
public class DNFrameAnimation : MonoBehaviour
{
    public List<Sprite> frames;
    public float frameTime = 0.05f;

    SpriteRenderer sprite;
    int frame;
    float time;
    bool playing;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    public void GotoAndPlay(int frame)
    {
        this.frame = frame;
        time = 0f;
        playing = true;
        sprite.sprite = frames[frame];
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }

        time += Time.deltaTime;
        if (time >= frameTime)
        {
            time -= frameTime;
            ++frame;
            if (frame >= frames.Count)
            {
                frame = 0;
                playing = false;
            }
            sprite.sprite = frames[frame];
        }
    }
}
