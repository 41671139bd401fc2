// Does the engine's part for the game: builds each scene in code (engine scenes are not written, so
// each public field of a controller gets a blank object named after the field), runs the frames, and
// passes on the taps, keys, speed and trigger crossings that the player types, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

public static class Program
{
    /// <summary>
    /// Usage text, printed after an unknown command and after any command that throws.
    /// </summary>
    const string Commands = "Commands: tap METHOD [ARG] | key escape | wait SECONDS | speed V | cross TAG [RIDER] | net on|off | show";

    public static void Main()
    {
        // The builders must be registered before the first frame. LoadScene only marks Inicio as
        // pending, and Engine.Frame builds and starts it at the end of that frame.
        RegisterScenes();
        SceneManager.LoadScene("Inicio");
        Engine.Frame();
        string line;
        // Reads until the end of input, where ReadLine gives null. A failing command prints its
        // message and the usage but does not stop the loop.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Run(line))
                {
                    Console.WriteLine(Commands);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(Commands);
            }
        }
    }

    public static void RegisterScenes()
    {
        // Each menu scene is a single controller whose public fields are filled with blank
        // objects. The controller's own Start does the rest once the scene has started.
        SceneManager.scenes["Inicio"] = () => Build<InicioController>();
        SceneManager.scenes["MenuPrincipal"] = () => Build<MenuPrincipalController>();
        SceneManager.scenes["Settings"] = () => Build<SettingsController>();
        SceneManager.scenes["Controls"] = () => Build<ControlsController>();
        SceneManager.scenes["SelectCircuit"] = () => Build<SelectCircuitController>();
        SceneManager.scenes["SelectBike"] = () =>
        {
            Build<SelectBikeController>();
            // It is built next to the controller under this exact name, which is the name
            // GameObject.Find uses to reach the ad script.
            new GameObject("AdMobVideoReward").AddComponent<AdMobVideoRewardScript>();
        };
        // Circuito_1 to Circuito_3 all get the same layout from BuildCircuit.
        for (int i = 1; i <= 3; i++)
        {
            SceneManager.scenes["Circuito_" + i] = BuildCircuit;
        }
    }

    /// <summary>
    /// Runs one command and then a frame; wait runs its own frames and show none. False for an
    /// unknown command.
    /// </summary>
    public static bool Run(string line)
    {
        // Repeated spaces are dropped, so a blank line has no first word, falls to default and
        // counts as unknown.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                // The words after the method name become its arguments. A missing method name
                // throws from words[1], and Main reports it.
                if (!Tap(words[1], words.Skip(2).ToArray()))
                {
                    return false;
                }
                break;
            case "key":
                if (words[1] != "escape")
                {
                    return false;
                }
                // The key reads as released only during the Frame call after the switch, because
                // the end of that frame clears it.
                Input.ReleaseKey(KeyCode.Escape);
                break;
            case "wait":
                // The frame count is the seconds divided by the 1/30 s step, rounded: wait 1.5
                // gives 45 frames and wait 70.5 gives 2115. While timeScale is 0 these frames
                // still run Update, but Time.time stays put and timed coroutines do not resume.
                for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.step); i++)
                {
                    Engine.Frame();
                }
                return true;
            case "speed":
                // This only works inside a circuit. Elsewhere there is no active ciclistaPlayer,
                // so Find gives null and the call throws.
                GameObject.Find("ciclistaPlayer").GetComponent<CarController>().CurrentSpeed = float.Parse(words[1], CultureInfo.InvariantCulture);
                break;
            case "cross":
                // The rider defaults to the player. FindWithTag takes the first active object with
                // the tag, and checkpoint triggers are children of their checkpoints, so only a
                // trigger whose checkpoint is active can be crossed.
                GameObject rider = GameObject.Find(words.Length > 2 ? words[2] : "ciclistaPlayer");
                rider.SendMessage("OnTriggerEnter", GameObject.FindWithTag(words[1]).GetComponent<Collider>());
                break;
            case "net":
                if (words[1] != "on" && words[1] != "off")
                {
                    return false;
                }
                // Any word other than on or off is rejected rather than read as off.
                AndroidNativeFunctions.connected = words[1] == "on";
                break;
            case "show":
                Console.WriteLine(SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale);
                // Only root objects are walked here; Show reaches their children through the
                // transforms.
                foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null))
                {
                    Show(root.transform, "");
                }
                return true;
            default:
                return false;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// A button: the public method of that name on an active MonoBehaviour, with ARG as its parameter.
    /// </summary>
    static bool Tap(string method, string[] args)
    {
        // The list is taken before any call, so objects that the tapped method creates cannot
        // disturb the loop. Only the first matching behaviour, in creation order, is called.
        foreach (MonoBehaviour behaviour in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
        {
            // DeclaredOnly keeps inherited public members such as StartCoroutine from counting as
            // buttons, so only methods written on the behaviour's own class match.
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                // Each argument is converted to its parameter's type with the invariant culture,
                // so "tap pulsoGiroIzquierda true" passes the bool true. Fewer arguments than
                // parameters throw, and extra ones are ignored.
                object[] values = info.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                // DoNotWrapExceptions lets the controller's own exception message reach Main
                // instead of a TargetInvocationException around it.
                info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, values, null);
                return true;
            }
        }
        return false;
    }

    static void Show(Transform node, string indent)
    {
        GameObject go = node.gameObject;
        // Skip(1) leaves out the Transform that every GameObject gets first, so a finish trigger
        // prints as "Finish; Collider".
        Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (off)") + string.Concat(go.GetComponents<Component>().Skip(1).Select(c => "; " + Describe(c))));
        for (int i = 0; i < node.childCount; i++)
        {
            Show(node.GetChild(i), indent + "  ");
        }
    }

    static string Describe(Component component)
    {
        // Order matters here. Text, Image, Animator and AudioSource are Behaviours too, so they
        // must be matched before the Behaviour case, which only adds on or off.
        switch (component)
        {
            case Text text: return "Text \"" + text.text + "\"";
            case Image image: return "Image " + image.sprite?.name + On(image);
            case Animator animator: return "Animator " + animator.runtimeAnimatorController?.name + On(animator);
            case Renderer renderer: return "Renderer " + string.Join(" ", renderer.materials.Select(m => m.name));
            case AudioSource audio: return "AudioSource " + audio.clip?.name + (audio.isPlaying ? " playing" : " stopped");
            case Behaviour behaviour: return component.GetType().Name + On(behaviour);
            default: return component.GetType().Name;
        }
    }

    static string On(Behaviour behaviour)
    {
        return behaviour.enabled ? " on" : " off";
    }

    /// <summary>
    /// The controller on a GameObject named after it, each public field filled with a blank object
    /// named after the field; arrays hold one a bike, or three.
    /// </summary>
    static T Build<T>() where T : MonoBehaviour
    {
        // The fields are filled before any frame runs Start, so Start already finds them. Only
        // fields declared on T itself are filled.
        T controller = new GameObject(typeof(T).Name).AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType.IsArray)
            {
                Type type = field.FieldType.GetElementType();
                // Arrays of bike parts get six entries, one per bike, and all other arrays get
                // three. Elements are named after the field and counted from 1, as in cameras1 to
                // cameras3.
                Array blanks = Array.CreateInstance(type, field.Name == "bikeBodys" || field.Name == "bikeRadiusMaterialList" ? 6 : 3);
                for (int i = 0; i < blanks.Length; i++)
                {
                    blanks.SetValue(Blank(type, field.Name + (i + 1)), i);
                }
                field.SetValue(controller, blanks);
            }
            else
            {
                field.SetValue(controller, Blank(field.FieldType, field.Name));
            }
        }
        return controller;
    }

    /// <summary>
    /// Every public field of a controller must hold a GameObject, a component, or a
    /// UnityEngine.Object with a parameterless constructor such as Material or Sprite. Any other
    /// type makes this throw.
    /// </summary>
    static object Blank(Type type, string name)
    {
        if (type == typeof(GameObject))
        {
            return new GameObject(name);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A component field gets its own GameObject named after the field, so a Text field
            // txtMoney lives on an object called txtMoney.
            return new GameObject(name).AddComponent(type);
        }
        UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(type);
        blank.name = name;
        return blank;
    }

    /// <summary>
    /// What CircuitController, CheckPointController and AICheckPointController walk: cameras,
    /// checkpoints with their trigger and marker, the finish and wrong-way triggers, the riders and
    /// the touch buttons.
    /// </summary>
    static void BuildCircuit()
    {
        CircuitController circuit = Build<CircuitController>();
        // Only the first of the three cameras starts on, so the camera button has exactly one
        // active camera to cycle from.
        circuit.cameras[1].SetActive(false);
        circuit.cameras[2].SetActive(false);
        foreach (GameObject checkPoint in circuit.checkPointList)
        {
            // In each checkpoint the trigger is child 0 and the marker is child 1. Hiding a
            // checkpoint also hides its trigger from FindWithTag.
            Trigger(checkPoint.name + "Trigger", "CheckPoint").transform.parent = checkPoint.transform;
            Child(checkPoint, checkPoint.name + "Marker");
        }
        Trigger("Finish", "Finish");
        Trigger("BadWay", "BadWay");
        circuit.ciclistaPlayer.AddComponent<CarController>();
        circuit.ciclistaPlayer.AddComponent<CheckPointController>();
        // The rider is the bike's first child, which is where the race tests read its Animator.
        GameObject rider = Rider(circuit.ciclistaPlayer);
        for (int i = 1; i <= 2; i++)
        {
            // The wheels hang under the rider as wheel1 and wheel2, each with a mesh of three
            // materials; the third slot holds the spokes.
            Renderer wheel = Child(Child(rider, "wheel" + i), "wheel" + i + "Mesh").AddComponent<Renderer>();
            wheel.materials = new[] { new Material { name = "tyre" }, new Material { name = "rim" }, new Material { name = "spokes" } };
        }
        foreach (GameObject computer in new[] { circuit.IA_Control_1, circuit.IA_Control_2 })
        {
            // Each computer bike gets the AI, its waypoint tracker, its own checkpoint controller
            // and a rider, in the same way as the player.
            computer.AddComponent<CarAIControl>();
            computer.AddComponent<WaypointProgressTracker>();
            computer.AddComponent<AICheckPointController>();
            Rider(computer);
        }
        foreach (GameObject button in new[] { circuit.canvasAcelerador, circuit.canvasIzquierda, circuit.canvasDerecha })
        {
            // The accelerator and the two steering areas become touch buttons.
            button.AddComponent<AxisTouchButton>();
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Rider(GameObject bike)
    {
        GameObject rider = Child(bike, bike.name + "_Rider");
        rider.AddComponent<Animator>();
        return rider;
    }

    /// <summary>
    /// The tag is what cross looks up, and the Collider is the argument passed to OnTriggerEnter.
    /// </summary>
    static GameObject Trigger(string name, string tag)
    {
        GameObject trigger = new GameObject(name);
        trigger.tag = tag;
        trigger.AddComponent<Collider>();
        return trigger;
    }
}
