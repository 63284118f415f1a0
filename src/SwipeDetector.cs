/*
 * Turns a swipe into a throw of the target rigid body. Update keeps the target's local x pinned at
 * 17 and runs DetectSwipe only while PlayerPrefs has neither "gameover" nor "gameon" set. An
 * accepted upward swipe sets "gameon", so only one swipe throws per round. The swipe's vertical
 * length, after some ranges are remapped, becomes the upward force, and a fifth of it becomes the
 * torque. MouseSwipe does the same for the mouse with its own ranges, and both clear the "bl" and
 * "br" flags that the trigger zones set.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    /// <summary>
    /// Screen positions in pixels; the start is kept across frames until the touch or click ends.
    /// </summary>
    Vector2 _firstPressPos;
    Vector2 _secondPressPos;
    Vector2 _currentSwipe;
    /// <summary>
    /// Copy of the raw pixel swipe that keeps its length after _currentSwipe is normalized; its y
    /// sets the throw strength.
    /// </summary>
    Vector2 _currentSwipetemp;
    public AudioSource slide;
    public static Swipe SwipeDirection;
    public Rigidbody2D target;
    DontDestroyOnLoad sound_controller;

    /// <summary>
    /// Swipes shorter than this many pixels count as taps and are ignored.
    /// </summary>
    public float MinSwipeLength = 5f;

    void Start()
    {
        sound_controller = GameObject.FindGameObjectWithTag("SoundController").GetComponent<DontDestroyOnLoad>();
    }

    // Update is called once per frame

    void Update()
    {
        // Follows the shared mute flag every frame, playing the slide sound at 0.4 when unmuted.
        if (sound_controller.muted)
        {
            slide.volume = 0f;
        }
        else
        {
            slide.volume = 0.4f;
        }

        if (PlayerPrefs.GetInt("gameover") == 0)
        {
            target.transform.localPosition = new Vector3(17f, target.transform.localPosition.y, 0);
        }

        if (PlayerPrefs.GetInt("gameover") == 0 && PlayerPrefs.GetInt("gameon") == 0)
        {
            DetectSwipe();
        }
    }

    public void MouseSwipe()
    {
        PlayerPrefs.SetInt("bl", 0);
        PlayerPrefs.SetInt("br", 0);

        if (Input.GetMouseButtonDown(0))
        {
            _firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.GetMouseButtonUp(0))
        {
            PlayerPrefs.SetInt("scoreup", 1);
            _secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            _currentSwipe = new Vector2(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);
            _currentSwipetemp = _currentSwipe;

            Debug.Log("X:" + _currentSwipetemp.x + "\n" + "Y:" + _currentSwipetemp.y);

            // Only swipes rising more than 200 pixels are classified at all.
            if (_currentSwipetemp.y > 200) //upswipe.
            {
                _currentSwipe.Normalize();

                // Heights from 800 to 921 become 921 to 932, and heights from 942 to 1050 become
                // 932 to 942; heights from 922 to 941, above 1050, or from 201 to 799 pass
                // unchanged.
                if (_currentSwipetemp.y >= 800f && _currentSwipetemp.y < 922f)
                    _currentSwipetemp = new Vector2(0, Random.Range(921f, 932f));

                if (_currentSwipetemp.y > 941f && _currentSwipetemp.y <= 1050f)
                    _currentSwipetemp = new Vector2(0, Random.Range(932f, 942f));

                // To throw, an upswipe must keep its unit x within ±0.5, which is about 30 degrees
                // of vertical.
                if (_currentSwipe.y > 0 && _currentSwipe.x > -0.5f && _currentSwipe.x < 0.5f)
                {
                    PlayerPrefs.SetInt("gameon", 1);
                    // For example, a 930-pixel swipe adds a torque of 186 and a force of 930 along
                    // this object's up axis.
                    target.AddTorque(_currentSwipetemp.y / 5f);
                    target.AddForce(transform.up * _currentSwipetemp.y);
                    slide.Play();
                    Debug.Log("up swipe");
                }
                if (_currentSwipe.y < 0 && _currentSwipe.x > -0.5f && _currentSwipe.x < 0.5f)
                {

                    slide.Play();
                    Debug.Log("down swipe");
                }
                if (_currentSwipe.x < 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
                {

                    slide.Play();
                    Debug.Log("left swipe");
                }
                if (_currentSwipe.x > 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
                {

                    slide.Play();
                    Debug.Log("right swipe");
                }
            }
        }
    }

      public void DetectSwipe()
    {
        PlayerPrefs.SetInt("bl", 0);
        PlayerPrefs.SetInt("br", 0);
        // Only the first touch is read, and its start and end positions arrive in separate frames.
        if (Input.touches.Length > 0)
        {

            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                _firstPressPos = new Vector2(t.position.x, t.position.y);
            }
            if (t.phase == TouchPhase.Ended)
            {
                _secondPressPos = new Vector2(t.position.x, t.position.y);
                _currentSwipe = new Vector2(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);

                // Make sure it was a legit swipe, not a tap
                if (_currentSwipe.magnitude < MinSwipeLength)
                {
                    SwipeDirection = Swipe.None;
                    return;
                }
                _currentSwipetemp = _currentSwipe;
                Debug.Log("X:" + _currentSwipetemp.x + "\n" + "Y:" + _currentSwipetemp.y);

                if (_currentSwipetemp.y > 200) //upswipe.
                {

                    _currentSwipe.Normalize();

                    // Heights from 780 to 823 become 824 to 847, and heights above 847 up to 920
                    // become 824 to 850, so many strong swipes land in a narrow band; heights from
                    // 824 to 847 and above 920 pass unchanged.
                    if (_currentSwipetemp.y >= 780 && _currentSwipetemp.y < 824f)
                        _currentSwipetemp = new Vector2(0, Random.Range(824f, 847)); // up 1.1

                    if (_currentSwipetemp.y > 847f && _currentSwipetemp.y <= 920)
                        _currentSwipetemp = new Vector2(0, Random.Range(824f, 850)); // up 1.2

                    // The checks below accept a direction when the dot product of the unit swipe
                    // with it exceeds 0.906, which is within about 25 degrees of an axis; they run
                    // in order, and the first match returns.
                    print(_currentSwipe);

                    // Swipe up
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Up) > 0.906f)
                    {
                        //swipe up
                        slide.Play();
                        PlayerPrefs.SetInt("gameon", 1);
                        // This is the same throw as the mouse path: a torque of a fifth of the
                        // remapped height plus a force along this object's up axis.
                        target.AddTorque(_currentSwipetemp.y / 5f);
                        target.AddForce(transform.up * _currentSwipetemp.y);
                        print("Up!");
                        return;
                    }

                    // Swipe down
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Down) > 0.906f)
                    {
                        //swipe down
                        slide.Play();
                        print("Down!");
                        return;
                    }

                    // Swipe left
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Left) > 0.906f)
                    {
                        //swipe left
                        slide.Play();
                        print("Left");
                        return;
                    }

                    // Swipe right
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Right) > 0.906f)
                    {
                        //swipe right
                        slide.Play();
                        print("Right");
                        return;
                    }

                    // Swipe up right
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpRight) > 0.906f)
                    {
                        print("UpRight");
                        return;
                    }

                    // Swipe up left
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpLeft) > 0.906f)
                    {
                        print("UpLeft");
                        return;
                    }

                    // Swipe down left
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownLeft) > 0.906f)
                    {
                        print("DownLeft");
                        return;
                    }

                    // Swipe down right
                    if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownRight) > 0.906f)
                    {
                        print("DownRight");
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reference directions for DetectSwipe's dot-product checks, with screen y pointing up; the
    /// diagonals have length about 1.414, so a unit swipe passes 0.906 against one of them within
    /// about 50 degrees.
    /// </summary>
    private class GetCardinalDirections
    {
        public static readonly Vector2 Up = new Vector2(0, 1);
        public static readonly Vector2 Down = new Vector2(0, -1);
        public static readonly Vector2 Right = new Vector2(1, 0);
        public static readonly Vector2 Left = new Vector2(-1, 0);

        public static readonly Vector2 UpRight = new Vector2(1, 1);
        public static readonly Vector2 UpLeft = new Vector2(-1, 1);
        public static readonly Vector2 DownRight = new Vector2(1, -1);
        public static readonly Vector2 DownLeft = new Vector2(-1, -1);
    }




}
