/*
 * Builds each scene's objects in code: Loader, Menu and Level(n) are the create actions that Start
 * puts in the build list, and Engine runs one of them when it opens that scene. Obj, Label and
 * Button are the shared builders, so every object gets its name, parent and local position in one
 * place. Each button carries a child Text naming it, which the status line prints. Level fills the
 * fields the scripts read in place of inspector values, and BallPrefab makes the ball that the
 * camera clones.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build list, made in code in place of Unity's scene files: the objects the
/// scripts look up, their components and inspector values.
/// </summary>
public static partial class Example
{
    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default)
    {
        var obj = new GameObject(name);
        // The parent is set before localPosition, so the position is taken relative to the new
        // parent; a null parent leaves the object at the root.
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = position;
        return obj;
    }

    static T Label<T>(string name, GameObject parent) where T : MonoBehaviour, new()
    {
        var label = Obj(name, parent);
        label.AddComponent<Text>();
        return label.AddComponent<T>();
    }

    static GameObject Button(string name, GameObject parent)
    {
        var button = Obj(name, parent);
        button.AddComponent<Image>();
        // This child Text is what the status line shows for each button, as "Text: Restart".
        Obj("Text", button).AddComponent<Text>().text = name;
        return button;
    }

    static GameObject Manager(GameObject canvas)
    {
        var manager = Obj("Game Manager", canvas);
        manager.AddComponent<GameManager>();
        manager.AddComponent<RestartScene>();
        manager.AddComponent<AudioSource>();
        return manager;
    }

    static void Loader()
    {
        var controller = Obj("Scene Controller");
        controller.AddComponent<SceneController>();
        controller.AddComponent<GameManager>();
        var music = Obj("Music Controller");
        music.AddComponent<MusicPlayer>();
        music.AddComponent<AudioSource>();
        Obj("Game Manager", Obj("Canvas")).AddComponent<GameManager>();
    }

    static void Menu()
    {
        var canvas = Obj("Canvas");
        canvas.AddComponent<ButtonController>();
        Manager(canvas);
        // The names run "Level 01" to "Level 10"; the click command parses the digits after "Level
        // " with int.Parse, so "Level 03" selects level 3.
        for (int n = 1; n <= 10; n++) Button($"Level {n:00}", canvas).AddComponent<LevelHighlight>();
        Button("Continue", canvas);
        Button("Sound", canvas).AddComponent<Sound>();
        Button("Rate", canvas);
        Button("Website", canvas);
    }

    /// <summary>Level n has n/2 + 1 buckets, two balls more than buckets, and earns 10 tickets.</summary>
    static void Level(int n)
    {
        // Integer division: level 1 gets 1 bucket and 3 balls, level 4 gets 3 buckets and 5 balls,
        // and level 10 gets 6 buckets and 8 balls.
        int buckets = n / 2 + 1;
        var canvas = Obj("Canvas");
        var buttons = canvas.AddComponent<ButtonController>();
        var gameManager = Manager(canvas).GetComponent<GameManager>();
        gameManager.balls = buckets + 2;
        gameManager.ticketsEarned = 10;

        var inGame = Obj("In Game Panel", canvas);
        inGame.AddComponent<Animator>();
        Label<DisplayBallsLeft>("Balls Left", inGame);
        Label<DisplayBucketsRemaining>("Buckets Remaining", inGame);
        Label<DisplayBucketsMade>("Buckets Made", inGame);
        Label<DisplayTickets>("Tickets", inGame);
        var hand = Obj("Hand", inGame);
        // The same Animator goes into HandSwipe's hand field, so the script gets it without a
        // lookup.
        hand.AddComponent<HandSwipe>().hand = hand.AddComponent<Animator>();
        Button("Sound", inGame).AddComponent<Sound>();

        var results = Obj("Result Panel", canvas);
        buttons.animResults = results.AddComponent<Animator>();
        // The flag is unset, so it reads false; changing it to true logs one line while the scene
        // is being built.
        buttons.animResults.SetBool("isHidden", true);
        Label<DisplayBucketsRemainingResults>("Buckets Result", results);
        Label<DisplayTicketsEarned>("Tickets Earned", results);
        var lose = Obj("Lose", results);
        foreach (var name in new[] { "Watch Ad", "Restart", "Menu" }) Button(name, lose);
        lose.SetActive(false);
        Obj("Win", results).SetActive(false);
        Obj("Curtain_Right_Side", canvas).AddComponent<Animator>();
        Obj("Curtain_Left_Side", canvas).AddComponent<Animator>();

        var controller = Obj("Game Controller");
        controller.AddComponent<GameController>().extraBallsToGive = 3;
        controller.AddComponent<AudioSource>();
        Obj("ConfettiBlast").AddComponent<ParticleSystem>();
        var camera = Obj("Main Camera", null, new Vector3(0, 3, -10));
        // Camera.main returns the active object with this tag, so the tag is what makes this
        // camera reachable that way.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera gets the prefab, not a ball in the scene; the ball the commands act on is the
        // one PerfectCamera keeps in its ball field.
        camera.AddComponent<PerfectCamera>().newBall = BallPrefab();
        var clown = Obj("Clown Body", Obj("Clown", null, new Vector3(0, 0, 16)));
        clown.AddComponent<Clown>();
        clown.AddComponent<Animator>();
        clown.AddComponent<AudioSource>();

        for (int i = 0; i < buckets; i++)
        {
            // Buckets sit 3 units apart along x at z = 8: Bucket 0 at -7.5, Bucket 1 at -4.5, and
            // so on up to Bucket 5 at 7.5.
            var bucket = Obj("Bucket " + i, null, new Vector3(3 * i - 7.5f, 0, 8));
            var script = bucket.AddComponent<Bucket>();
            bucket.AddComponent<AudioSource>();
            script.glow = Obj("Glow", bucket);
            script.starParticles = Obj("Stars", bucket);
            script.starParticles.SetActive(false);
            // Every bucket has a sensor child with the same name, so a sensor is reached by a path
            // such as "Bucket 0/Bucket Sensor".
            Obj("Bucket Sensor", bucket, new Vector3(0, 1, 0)).AddComponent<Collider>();
        }
        var floor = Obj("Floor", null, new Vector3(0, -1, 0));
        floor.tag = "Floor";
        floor.AddComponent<Collider>();
        Obj("Slow Down Sensor", null, new Vector3(0, 4, 4)).AddComponent<Collider>();

        // The explosion's radius (5) reaches the lower two links and not the first.
        var rope = Obj("Rope", null, new Vector3(6, 10, 12));
        rope.AddComponent<Rope>();
        for (int i = 1; i <= 3; i++)
        {
            // With the rope at y = 10, the links hang at y = 9, 8 and 7, which puts them 5.5, 4.5
            // and 3.5 from the explosion at y = 3.5.
            var link = Obj("Link " + i, rope, new Vector3(0, -i, 0));
            link.AddComponent<Rigidbody>();
            link.AddComponent<Collider>();
        }
        Obj("Explosion", null, new Vector3(6, 3.5f, 12)).AddComponent<Explosion>();
    }

    /// <summary>The ball prefab, built outside the scene: the camera clones it.</summary>
    static GameObject BallPrefab()
    {
        var ball = Engine.Prefab("Ball");
        var script = ball.AddComponent<ThrowBall>();
        script.rb = ball.AddComponent<Rigidbody>();
        script.maxPower = 0.5f;
        ball.AddComponent<Collider>();
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<AudioSource>();
        return ball;
    }
}
