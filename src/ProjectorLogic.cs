/*
 * Polls a remote list of dead bodies, queues each one, and drops them one at a time as physics
 * objects at this object's position, showing each body's place and id on two text meshes.
 * FixedUpdate drives two countdowns: one starts the download coroutine checkDeadBodies, which
 * hands the reply to doIncomingBodies to append to arrBodies, and one spawns the next queued body.
 * When a download fails, addRandomBody fills the queue with local bodies instead. The shared
 * counter inDieserDeponieCounter switches a live banner on at 23 and loads another level once it
 * passes maxDeponieBodies.
 */
using System;
using System.Collections;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class ProjectorLogic : MonoBehaviour
{
    /// <summary>
    /// Threshold for inDieserDeponieCounter; once the counter exceeds it, FixedUpdate leaves this
    /// level, so a count of 251 ends the scene.
    /// </summary>
    private int maxDeponieBodies = 250;
    public bool internetActive = true;
    public int internetActiveError = 0;
    public string actualId = "-1";
    public bool loadFromInternet = true;
    /// <summary>
    /// Queue of body records, appended to by doIncomingBodies and addRandomBody and read in order
    /// by FixedUpdate; entries stay in the array after they are spawned.
    /// </summary>
    public UnityScript.Lang.Array arrBodies = new UnityScript.Lang.Array();
    /// <summary>
    /// Index of the next body to spawn; it only grows, so arrBodies.Count minus this value is the
    /// number still waiting.
    /// </summary>
    public int arrBodyIndex = 0;
    /// <summary>
    /// Fixed steps left before the next spawn attempt; it is reset to 20 after each attempt, giving
    /// one attempt per 21 steps.
    /// </summary>
    public int waiter = 10;
    /// <summary>
    /// Fixed steps left before the next download; it is reset to 100, so a request starts every 101
    /// steps.
    /// </summary>
    public int checkBodyCounter = 0;
    public GameObject generateObjectType;
    public GameObject gameobjectStatusText;
    public GameObject gameobjectStatusId;
    private object statusTextScript;
    public GameObject gameobjectLive;
    /// <summary>
    /// Counts bodies for this level: each spawn adds one, and addRandomBody adds one more when it
    /// queues, so a random body counts twice.
    /// </summary>
    public int inDieserDeponieCounter = 0;
    public Texture2D textureVariantGreen;

    /// <summary>
    /// Zeroing both countdowns makes the first FixedUpdate start a download and a spawn attempt at
    /// once, and the empty actualId goes out with that first request.
    /// </summary>
    public void Start()
    {
        Screen.showCursor = false;
        actualId = string.Empty;
        waiter = 0;
        checkBodyCounter = 0;
        statusTextScript = gameobjectStatusText.GetComponent("TextMesh");
    }

    public void FixedUpdate()
    {
        if (Input.anyKeyDown) Application.LoadLevel("LaichenbergMenu");
        this.checkBodyCounter -= 1;
        if (this.checkBodyCounter < 0)
        {
            // The download runs as a coroutine, so a slow request does not stall the physics step;
            // a new one starts every 101 steps whether or not the last one has answered.
            this.StartCoroutine_Auto(checkDeadBodies());
            this.checkBodyCounter = 100;
            // While offline, Random.Range(0, 3) returns 0, 1 or 2, so a random body is queued on
            // about one download tick in three.
            if (!this.internetActive && UnityEngine.Random.Range(0, 3) == 0) 
                addRandomBody();
        }
        this.waiter -= 1;
        if (this.waiter < 0)
        {
            // Spawns only when a queued body is waiting; otherwise the attempt is spent and the
            // countdown still resets.
            if (this.arrBodies.Count > this.arrBodyIndex)
            {
                object body = this.arrBodies[this.arrBodyIndex];
                // The status text changes only for bodies with a creation value, so random bodies,
                // whose value is empty, leave the previous text or the offline message in place.
                if (RuntimeServices.ToBool(this.statusTextScript) && !RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(body, "gameobjectCreate"), string.Empty))
                {
                    // Builds town, two spaces, country and the creation value in parentheses; for
                    // example, town A, country B and value C show as 'A  B (C)'.
                    RuntimeServices.SetProperty(this.gameobjectStatusText.GetComponent(typeof (TextMesh)), "text", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, RuntimeServices.GetProperty(body, "gameobjectTown")), "  "), RuntimeServices.GetProperty(body, "gameobjectCountry")), " ("), RuntimeServices.GetProperty(body, "gameobjectCreate")), ")"));
                    RuntimeServices.SetProperty(this.gameobjectStatusId.GetComponent("TextMesh"), "text", RuntimeServices.InvokeBinaryOperator("op_Addition", "fraq amount: ", RuntimeServices.GetProperty(body, "gameobjectId")));
                }
                // Each body gets a random rotation, so consecutive drops land differently.
                GameObject gameObject = (GameObject) UnityEngine.Object.Instantiate(this.generateObjectType, this.transform.position, UnityEngine.Random.rotation);
                // A uniform flag of "1" swaps the chest texture of the model reached by the path
                // HauptmannContainer/hauptmann115/Chest; random bodies always set this flag.
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(body, "gameobjectUniform"), "1"))
                {
                    Transform container = gameObject.transform.Find("HauptmannContainer");
                    Transform model = container.transform.Find("hauptmann115");
                    Transform chest = model.transform.Find("Chest");
                    GameObject chestObject = chest.gameObject;
                    chestObject.renderer.material.mainTexture = this.textureVariantGreen;
                }
                this.arrBodyIndex += 1;
                this.inDieserDeponieCounter += 1;
            }
            this.waiter = 20;
        }
        // This is an equality test, not a threshold, so the banner is written on steps where the
        // counter is exactly 23 and then keeps its text.
        if (this.inDieserDeponieCounter == 23)
            RuntimeServices.SetProperty(this.gameobjectLive.GetComponent(typeof (TextMesh)), "text", "+++ LIVE +++ INCOMING FRAGS +++ LIVE +++");
        // Checked on every step; when the counter passes maxDeponieBodies, the level is replaced
        // even if bodies are still queued.
        if (this.inDieserDeponieCounter > this.maxDeponieBodies)
        {
            MonoBehaviour.print("Load Trash Container");
            Application.LoadLevel("LaichenbergTrashContainer");
        }
    }

    /// <summary>
    /// Queues a local body with fixed placeholder fields and an empty creation value, for use when
    /// no server data arrives.
    /// </summary>
    public void addRandomBody()
    {
        inDieserDeponieCounter += 1;
        DeadBody randomBody = new DeadBody();
        randomBody.gameobjectId = string.Empty;
        randomBody.gameobjectIp = "1.1.1.1";
        randomBody.gameobjectLat = "40.3";
        randomBody.gameobjectLng = "8.5";
        randomBody.gameobjectTown = "Local";
        randomBody.gameobjectCountry = "Designers Republic";
        randomBody.gameobjectVirtualX = "100";
        randomBody.gameobjectVirtualY = "20";
        randomBody.gameobjectCreate = string.Empty;
        randomBody.gameobjectUniform = "1";
        // Writes at index Count, behind every earlier entry, so this body spawns after all bodies
        // already queued.
        arrBodies[arrBodies.Count] = randomBody;
    }

    public void OnGUI()
    {
    }

    public IEnumerator checkDeadBodies()
    {
        // The query carries actualId, the first field of the last successful reply, so each
        // request passes on the position reached by the previous one.
        string url = "http://fraglist.example/load.php?action=get&actionSub=deadlimitfloor&actgameobjectid=" + this.actualId;
        if (this.loadFromInternet)
        {
            WWW request = new WWW(url);
            yield return request;
            // On failure, the status text shows an offline message and internetActive turns false,
            // which lets FixedUpdate queue random bodies; only the first failure queues one
            // directly, so a body appears at once.
            if (request.error != null)
            {
                RuntimeServices.SetProperty(this.gameobjectStatusText.GetComponent(typeof (TextMesh)), "text", "no access to internet.\ncould not get latest fraqs.\nUse random for visualisation.\nplease connect to the internet\nand 'enjoy' the worldwide stream.");
                this.internetActive = false;
                this.internetActiveError += 1;
                if (this.internetActiveError == 1) this.addRandomBody();
            }
            else
            {
                // A successful reply is decoded as UTF-8 and parsed before internetActive goes
                // back to true, which stops the random bodies.
                string response = Encoding.UTF8.GetString(request.bytes);
                this.doIncomingBodies(response);
                this.internetActive = true;
            }
        }
    }

    /// <summary>
    /// Parses a newline-separated reply: the first semicolon field of the first line becomes the
    /// next actualId, and every later line whose first field is longer than one character becomes a
    /// queued body.
    /// </summary>
    public void doIncomingBodies(object txt)
    {
        object split = UnityRuntimeServices.Invoke(txt, "Split", new object[1]
        {
          '\n'
        }, typeof (MonoBehaviour));
        for (int index = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", index, RuntimeServices.GetProperty(split, "Length"))); ++index)
        {
            object line = RuntimeServices.GetSlice(split, string.Empty, new object[1]
            {
        index
            });
            object fields = UnityRuntimeServices.Invoke(line, "Split", new object[1]
            {
        ';'
            }, typeof (MonoBehaviour));
            // Only field 0 of the first line is kept; concatenating it with an empty string turns
            // it into a string.
            if (index == 0)
                actualId = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            0
          })), typeof(string));
            else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            0
          }), "Length"), 1)))
            {
                // Fields are read by position: 0 id, 1 ip, 2 country, 3 town, 4 and 5 virtual
                // coordinates, 7 and 8 latitude and longitude, 10 creation value and 12 uniform
                // flag, so each accepted line needs at least 13 fields. A trailing empty line
                // after the final newline has an empty field 0 and is skipped.
                DeadBody body = new DeadBody();
                body.gameobjectId = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            0
          }), typeof(string));
                body.gameobjectIp = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            1
          }), typeof(string));
                body.gameobjectLat = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            7
          }), typeof(string));
                body.gameobjectLng = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            8
          }), typeof(string));
                body.gameobjectTown = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            3
          }), typeof(string));
                body.gameobjectCountry = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            2
          }), typeof(string));
                body.gameobjectVirtualX = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            4
          }), typeof(string));
                body.gameobjectVirtualY = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            5
          }), typeof(string));
                body.gameobjectCreate = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            10
          }), typeof(string));
                body.gameobjectUniform = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(fields, string.Empty, new object[1]
          {
            12
          }), typeof(string));
                arrBodies[arrBodies.Count] = body;
            }
        }
    }

    public void saveDeadBody(object transformObject, object characterFlag)
    {
    }

    public void Main()
    {
    }
}
