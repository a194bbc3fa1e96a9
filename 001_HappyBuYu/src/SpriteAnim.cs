/*
 * Plays a sprite sheet by stepping the material's texture offset through an xTile by yTile grid,
 * one tile each time interval seconds pass. Start checks the settings and sets the frame total;
 * Update advances the frame, counts finished cycles and stops once the loop count runs out, which
 * GetPlayeStatus reports.
 */
using UnityEngine;

public class SpriteAnim : MonoBehaviour {
    public float interval;
    public int xTile;
    public int yTile;
    public int iLoopTimes;  //play across how many circles. -1 is no-stop

    private int _curFrame;    
    private int _totalFrame;
    private int _x;
    private int _y;
    private float _xOffset; 
    private float _yOffset;
    private float _timer;
    private bool bPlayEnd;

	// Use this for initialization
	void Start () {
        _curFrame = 0;
        _timer = Time.time;
        if (xTile == 0 || yTile == 0)
        {
            Debug.LogError("xTile和yTile不能为0");
            return;
        }
        if (iLoopTimes < 0)
        {
            Debug.LogError("iLoopTimes小于0");
            return;
        }
        
        bPlayEnd = false;
        _totalFrame = xTile * yTile;
	}

    public bool GetPlayeStatus()
    {
        return bPlayEnd;
    }
	
	// Update is called once per frame
	void Update () {
        if (xTile == 0 || yTile == 0)
        {
            return;
        }
        if (bPlayEnd)
        {
            return;
        }
        
        if (Time.time > _timer + interval)
        {
            ++_curFrame;
            if (_curFrame >= _totalFrame)
            {
                _curFrame = 0;
                // A loop count of 0 is never decremented, so the sheet repeats forever. With a
                // count of 2, playback stops when the second cycle wraps, and the last tile stays
                // on screen because the return skips the offset update.
                if (iLoopTimes > 0)
                {
                    --iLoopTimes;
                    if (iLoopTimes == 0)
                    {
                        bPlayEnd = true;
                        return;
                    }
                } 
            }
            _x = _curFrame % xTile;
            // For example, with xTile 4 and yTile 2, frame 5 gives _x 1 and _y 0, so the offset is
            // (0.25, 0).
            _y = yTile - 1 - (_curFrame / xTile); //处理排列改为从左到右，从上到下
            _xOffset = (float)_x / (float)xTile;
            _yOffset = (float)_y / (float)yTile;
            


            renderer.material.mainTextureOffset = new Vector2(_xOffset, _yOffset); 
            _timer = Time.time;
        }
	}
}
