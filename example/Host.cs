/*
 * Builds the Menu or Game scene as plain objects with their scripts wired together, then turns
 * each input line into one or more engine frames, with the matching touch, mouse press, collision,
 * trigger or click delivered inside them. Run splits a line, Event dispatches on the verb and
 * argument count, and the helpers set Input or the bottle's body before calling Engine.Frame. When
 * a script loads a level during an event, Run rebuilds the scene after that event, so the new
 * scripts first get Start in the next frame. Print reads the shared PlayerPrefs and the live
 * objects to show the state after each line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: builds the two scenes in code, as the engine would load them, and turns
// lines of input into frames, touches, clicks, collisions and triggers.
public class Host
{
    /// <summary>
    /// The PlayerPrefs keys that Print shows; a key never set prints as 0, since GetInt falls back
    /// to 0.
    /// </summary>
    static readonly string[] keys = { "gameover", "gameon", "curscore", "lastscore", "bestscore", "bl", "br", "scoreup", "login" };

    public string scene;
    /// <summary>
    /// Each field keeps its object until another Build replaces it; fields the new scene doesn't
    /// build still point at the old, destroyed objects, so a check such as if (mute) is false in
    /// the Game scene.
    /// </summary>
    public GameObject sound, mute, menu, bottle, shadow, swipe, shards, candles, effect, panel;
    public GameObject[] triggers;

    public Host()
    {
        // No frame runs here, so the Menu scripts have had Awake and OnEnable but not Start until
        // the first event.
        Build("Menu");
    }

    void Build(string level)
    {
        // Build destroys nothing itself: by the time Run calls it, LoadLevel has already destroyed
        // every object not marked as kept.
        scene = level;
        GameObject cam = new GameObject("main camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        // At z -10 with orthographic size 5 on a 1920-pixel-high screen, WorldToScreenPoint gives
        // 192 pixels per unit, so the bottle's start (17, -2) maps to (3804, 576).
        cam.transform.position = new Vector3(0, 0, -10);

        // Every Build adds a new tagged controller; one kept from the previous scene sits earlier
        // in the object list, so FindGameObjectWithTag returns the kept one while both are live.
        sound = new GameObject("sound controller") { tag = "SoundController" };
        AudioSource music = sound.AddComponent<AudioSource>();
        music.volume = 0.5f;
        sound.AddComponent<DontDestroyOnLoad>().sources = new[] { music };

        // Any other level name, including a mistyped one, builds the game scene below.
        if (level == "Menu")
        {
            mute = new GameObject("mute");
            Mute button = mute.AddComponent<Mute>();
            button.muted = new Sprite { name = "muted" };
            button.unmuted = new Sprite { name = "unmuted" };
            button.image = mute.AddComponent<Image>();
            button.image.sprite = button.unmuted;
            menu = new GameObject("menu");
            menu.AddComponent<MainMenuController>().play_level = "Game";
            return;
        }

        bottle = new GameObject("board");
        bottle.transform.position = new Vector3(17, -2);
        Rigidbody2D body = bottle.AddComponent<Rigidbody2D>();
        Collider2D collider = bottle.AddComponent<Collider2D>();
        // This changes the bounds in place only because bounds is a plain field here; half-width
        // 0.3 and half-height 1 make a 0.6 by 2 box.
        collider.bounds.extents = new Vector3(0.3f, 1);
        bottle.AddComponent<AddGravity>();

        shadow = new GameObject("shadow");
        shadow.transform.position = new Vector3(0, -3);
        shadow.AddComponent<ShadowScript>().bottle_colldier = collider;

        swipe = new GameObject("swipe area");
        SwipeDetector detector = swipe.AddComponent<SwipeDetector>();
        detector.target = body;
        detector.slide = swipe.AddComponent<AudioSource>();

        // Event finds these four by name for trigger lines, so input must use exactly these names.
        triggers = new[] { "GAMEOVERTrigger_left", "GAMEOVERTrigger_right", "trigger_bottom_left", "trigger_bottom_right" }
            .Select(name => new GameObject(name).AddComponent<checkgame>().gameObject).ToArray();

        shards = new GameObject("shards");
        for (int i = 0; i < 3; i++)
        {
            // The shards are parented before ApplyRandomForce is added, because AddComponent on an
            // active object runs its Awake and OnEnable at once; this way the children already
            // exist then.
            new GameObject("shard").AddComponent<Rigidbody2D>().transform.parent = shards.transform;
        }
        shards.AddComponent<ApplyRandomForce>().force_mag_range = new Vector2(2, 5);

        candles = new GameObject("candles");
        BackgroundDetailController details = candles.AddComponent<BackgroundDetailController>();
        details.candles = new GameObject[3];
        details.flame_part = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            details.candles[i] = new GameObject("candle");
            details.candles[i].AddComponent<Animator>();
            details.flame_part[i] = new GameObject("flame");
        }
        // Created inactive, so its components get Awake and OnEnable only when it is first shown,
        // and its particle age advances only while it is active.
        effect = Hidden("blow out");
        // At 0.02 s per frame, a 0.5 s duration means about 25 active frames after Play before
        // IsAlive turns false.
        effect.AddComponent<ParticleSystem>().duration = 0.5f;
        effect.AddComponent<Renderer>();
        effect.AddComponent<DisableParticlesAtEnd>();
        details.blow_out_part = effect;

        panel = Hidden("game over");
        GameOverController over = panel.AddComponent<GameOverController>();
        over.current_score_text = new GameObject("score").AddComponent<Text>();
        over.best_score_text = new GameObject("best score").AddComponent<Text>();
    }

    /// <summary>
    /// Deactivates before any script is added, so AddComponent on the result calls no Awake or
    /// OnEnable.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    // Runs one event; what a script throws is printed, as the engine logs it, and the run goes on.
    public void Run(string line)
    {
        // Extra spaces give no empty words, and a blank line runs nothing and prints nothing.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
        {
            return;
        }
        // Messages are invoked with DoNotWrapExceptions, so the printed type is the script's own
        // exception rather than a reflection wrapper.
        try
        {
            if (!Event(word))
            {
                Console.WriteLine("unknown event: " + line);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // Checked even when the event threw, so a load made before the throw still builds its
        // scene; clearing the name stops the next line from building it again.
        if (Application.loaded_level != null)
        {
            Build(Application.loaded_level);
            Application.loaded_level = null;
        }
    }

    bool Event(string[] word)
    {
        // Arguments are parsed in the invariant culture and a non-number becomes NaN: "touch 500
        // 400 500 1000" gives four numbers and the key "touch 4", while "touch 500 x 500 1000"
        // still gives "touch 4" but fails the numbers guard and is reported as unknown.
        float[] n = word.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        bool numbers = !n.Any(float.IsNaN);
        switch (word[0] + " " + n.Length)
        {
            case "touch 4" when numbers:
                // Two frames: the touch begins in the first and ends in the second, since each
                // frame ends by emptying the touches.
                Touch(TouchPhase.Began, n[0], n[1]);
                Touch(TouchPhase.Ended, n[2], n[3]);
                return true;
            case "mouse 4" when numbers:
                Mouse(true, n[0], n[1]);
                Mouse(false, n[2], n[3]);
                return true;
            case "fall 3" when numbers:
                // Arguments are height, angle and spin; the bottle keeps its x, gets a downward
                // velocity of 5, and one frame runs.
                Body(new Vector2(0, -5), n[1], n[2]).transform.position = new Vector3(bottle.transform.position.x, n[0]);
                Engine.Frame();
                return true;
            case "rest 1" when numbers:
                Body(new Vector2(0, 0), n[0], 0);
                Engine.Frame();
                return true;
            case "hit 1" when numbers:
                // Keeps the current spin and sets the angle, then sends collision enter and stay
                // to every component on the bottle, after FixedUpdate and before Update.
                Body(new Vector2(0, -5), n[0], Get<Rigidbody2D>(bottle).angularVelocity);
                Engine.Frame(() =>
                {
                    bottle.SendMessage("OnCollisionEnter2D", new Collision2D());
                    bottle.SendMessage("OnCollisionStay2D", new Collision2D());
                });
                return true;
            // Takes words, so there is no numbers guard; "trigger GAMEOVERTrigger_left stay" calls
            // OnTriggerStay2D on that object with the bottle's collider, and an unknown name or
            // phase counts as an unknown event.
            case "trigger 2":
                Collider2D col = Get<Collider2D>(bottle);
                GameObject target = triggers.FirstOrDefault(t => t.name == word[1]);
                string phase = word[2] == "enter" || word[2] == "stay" || word[2] == "exit" ? char.ToUpper(word[2][0]) + word[2].Substring(1) : null;
                if (target == null || phase == null)
                {
                    return false;
                }
                Engine.Frame(() => target.SendMessage("OnTrigger" + phase + "2D", col));
                return true;
            case "click 1":
                // Only the matched arm runs its Get: "click candles" in the Menu before any game
                // was built throws "no BackgroundDetailController in the Menu scene", which Run
                // prints.
                Action click = word[1] switch
                {
                    "mute" => Get<Mute>(mute).MuteClicked,
                    "play" => Get<MainMenuController>(menu).PlayGame,
                    "review" => Get<MainMenuController>(menu).ReviewGame,
                    "leaderboards" => Get<MainMenuController>(menu).Leaderboards,
                    "candles" => Get<BackgroundDetailController>(candles).BlowOutCandles,
                    _ => null
                };
                if (click == null)
                {
                    return false;
                }
                Engine.Frame(click);
                return true;
            case "show 1" when word[1] == "gameover" || word[1] == "shards":
                // Runs no frame: if the object was hidden, SetActive(true) calls Awake the first
                // time and OnEnable on its components at once.
                Get<Transform>(word[1] == "gameover" ? panel : shards).gameObject.SetActive(true);
                return true;
            case "colour 3" when numbers:
                Get<DisableParticlesAtEnd>(effect).SetColours(new Color(n[0], n[1], n[2]));
                return true;
            case "frames 1" when numbers:
                // The count is a float, so "frames 2.5" runs three frames and zero or a negative
                // count runs none.
                for (int i = 0; i < n[0]; i++)
                {
                    Engine.Frame();
                }
                return true;
        }
        return false;
    }

    /// <summary>
    /// A null or destroyed object throws with the current scene's name; a live object lacking the
    /// component gives null.
    /// </summary>
    T Get<T>(GameObject g) where T : Component
    {
        if (!g)
        {
            throw new InvalidOperationException("no " + typeof(T).Name + " in the " + scene + " scene");
        }
        return g.GetComponent<T>();
    }

    Rigidbody2D Body(Vector2 velocity, float angle, float spin)
    {
        Rigidbody2D body = Get<Rigidbody2D>(bottle);
        body.velocity = velocity;
        body.rotation = angle;
        body.angularVelocity = spin;
        return body;
    }

    void Touch(TouchPhase phase, float x, float y)
    {
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Engine.Frame();
    }

    // The swipe area's pointer-down and pointer-up call MouseSwipe in the frames of the press.
    void Mouse(bool down, float x, float y)
    {
        // Fetched before Input is touched, so a missing swipe area throws without leaving the
        // mouse flags set.
        SwipeDetector detector = Get<SwipeDetector>(swipe);
        Input.mouse_down = down;
        Input.mouse_up = !down;
        Input.mousePosition = new Vector3(x, y);
        // Engine.Frame clears the flags at the frame's end but leaves mousePosition as it is.
        Engine.Frame(detector.MouseSwipe);
    }

    public void Print()
    {
        Console.WriteLine(scene + ": " + string.Join(" ", keys.Select(k => k + "=" + PlayerPrefs.GetInt(k))));
        // The first active object tagged SoundController, which need not be this build's sound
        // field.
        GameObject carried = GameObject.FindGameObjectWithTag("SoundController");
        if (carried)
        {
            DontDestroyOnLoad controller = carried.GetComponent<DontDestroyOnLoad>();
            Console.WriteLine("  sound: muted=" + controller.muted + " volumes=" + string.Join(" ", controller.sources.Select(s => s.volume)));
        }
        if (mute)
        {
            Console.WriteLine("  mute icon: " + mute.GetComponent<Image>().sprite?.name);
        }
        // Stops when no bottle is live, as in the Menu scene; of the game objects read below, only
        // the shadow is checked for being live.
        if (!bottle)
        {
            return;
        }
        Rigidbody2D body = bottle.GetComponent<Rigidbody2D>();
        Console.WriteLine("  bottle: position=" + body.transform.position + " velocity=" + body.velocity + " angular=" + body.angularVelocity + " rotation=" + body.rotation);
        Console.WriteLine(shadow ? "  shadow: position=" + shadow.transform.position + " scale=" + shadow.transform.localScale : "  shadow: gone");
        Console.WriteLine("  slide: volume=" + swipe.GetComponent<AudioSource>().volume);
        BackgroundDetailController details = candles.GetComponent<BackgroundDetailController>();
        // Each candle's pending animator triggers are printed in brackets, then each flame's
        // active state.
        Console.WriteLine("  candles: triggers=" + string.Join(" ", details.candles.Select(c => "[" + string.Join(",", c.GetComponent<Animator>().triggers) + "]"))
            + " flames=" + string.Join(" ", details.flame_part.Select(f => f.activeSelf ? "on" : "off")));
        Console.WriteLine("  effect: " + (effect.activeSelf ? "shown" : "hidden") + (effect.GetComponent<ParticleSystem>().isPlaying ? " playing" : " stopped")
            + " colour=" + effect.GetComponent<Renderer>().material.color);
        if (shards.activeSelf)
        {
            Console.WriteLine("  shards: " + string.Join(" ", Enumerable.Range(0, shards.transform.childCount).Select(i => shards.transform.GetChild(i).GetComponent<Rigidbody2D>().velocity)));
        }
        if (panel.activeSelf)
        {
            GameOverController over = panel.GetComponent<GameOverController>();
            Console.WriteLine("  panel: " + over.current_score_text.text + " | " + over.best_score_text.text);
        }
    }
}
