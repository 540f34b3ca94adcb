/*
 * Polls a server for location records and plays them back one at a time on a rotatable world.
 * FixedUpdate runs two countdowns. The first starts checkDeadBodies, and doIncomingBodies parses
 * its reply into DeadBodyWorld entries appended to arrBodies. The second spawns the next queued
 * entry, turns it to its coordinates with RotateGameObjectTo, sends the camera there and moves
 * three markers to the latest three entries. After a failed request addRandomBody queues local
 * entries instead, and past a body limit another level is loaded.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class WorldCard : MonoBehaviour
{				
	int maxDeponieBodies = 250;
	/// <summary>
	/// internetActive reflects the last completed request, and while it is false each poll may
	/// queue a random entry. internetActiveError only counts up, so only the first failure queues a
	/// random entry at once.
	/// </summary>
	public bool internetActive = true;
	public int internetActiveError = 0;
	/// <summary>
	/// Taken from the reply's first field and sent with the next request; Start clears it, so the
	/// first request carries an empty id.
	/// </summary>
	public string actualId = "-1";

	public bool loadFromInternet = true;

	/// <summary>
	/// Entries are only appended and never removed; arrBodyIndex is the next one to spawn, so
	/// spawning pauses whenever it reaches Count.
	/// </summary>
	public UnityScript.Lang.Array arrBodies = new UnityScript.Lang.Array();
	public int arrBodyIndex = 0;
	// set to 10
	public int waiter = 10;
	/// <summary>
	/// Both counters fire when they fall below zero. checkBodyCounter is reset to 100, giving a
	/// request every 101 fixed steps, and waiter is reset to 20, giving a spawn attempt every 21.
	/// Start zeroes both so each fires on the first step.
	/// </summary>
	public int checkBodyCounter = 0;

	// gameobjects we need
	public GameObject generateObjectType;
	public GameObject gameobjectStatusText;
	public GameObject gameobjectStatusId;
	private object statusTextScript;
	public GameObject gameobjectLive;
	public GameObject cameraObject;
	private object cameraObjectScript;

	public int inDieserDeponieCounter = 0;
	
	public GameObject worldObject;
	public GameObject actionPointObject0;
	public GameObject actionPointObject1;
	public GameObject actionPointObject2;
	
	/// <summary>
	/// Newest-first history for the three markers. Start fills it with empty DeadBodyWorld objects
	/// so lat and lng can be read before three entries have spawned.
	/// </summary>
	public object actionObj0;
	public object actionObj1;
	public object actionObj2;
	
	// Use this for initialization
	public void Start ()
	{
		Screen.showCursor = false;
		actualId = String.Empty;		
		
		waiter = 0;
		checkBodyCounter = 0;
		
		statusTextScript = gameobjectStatusText.GetComponent("TextMesh");		
	
		/* Hack: weird - but i do not know better how to create a pointer to an empty "class" DeadBodyWorld() */
		actionObj0 = new DeadBodyWorld();
		actionObj1 = new DeadBodyWorld();
		actionObj2 = new DeadBodyWorld();	
		
		cameraObjectScript = cameraObject.GetComponent("MouseOrbitRotate");
	}
	
	// Update is called once per frame
	public void FixedUpdate()
	{
		checkBodyCounter -= 1;
		if(checkBodyCounter < 0)
		{
			StartCoroutine(checkDeadBodies());
			checkBodyCounter = 100;
			
			// Range(0,3) on ints returns 0, 1 or 2, so about one poll in three queues a random
			// entry while offline.
			if(internetActive == false && UnityEngine.Random.Range(0,3) == 0) addRandomBody();
		}
		
		
		waiter -= 1;		
		if(waiter<0)
		{
			if(arrBodies.Count > arrBodyIndex)
			{
				// The new body starts at the origin with a random rotation, which
				// RotateGameObjectTo then overwrites. It is parented to worldObject only
				// afterwards, and assigning transform.parent keeps the world pose, so the rotation
				// holds in world space and the body then turns with worldObject.
				object tmp = arrBodies[arrBodyIndex];
				/* Generate New Body */
				GameObject gameobject_new = (GameObject)UnityEngine.Object.Instantiate(generateObjectType, new Vector3(0, 0, 0), UnityEngine.Random.rotation);				
				arrBodyIndex += 1;
				// Random entries were already counted once in addRandomBody. At exactly 23 the
				// live banner text is set, and once the count exceeds maxDeponieBodies (so at 251)
				// another level is loaded and the step ends.
				inDieserDeponieCounter += 1;
				
				// Coordinates are strings parsed with the invariant culture, so a dot is the
				// decimal separator on any locale.
				float gpsLat = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectLat"), System.Globalization.CultureInfo.InvariantCulture);
				float gpsLng = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectLng"), System.Globalization.CultureInfo.InvariantCulture);					
				// RotateGameObjectTo negates its arguments again, so latitude 40.3 and longitude
				// 8.5 give local Euler angles (40.3, 171.5, 0), while jumpTo below receives
				// (-40.3, 8.5).
				RotateGameObjectTo(gameobject_new, gpsLat * -1,  gpsLng -180);
				
				UnityScript.Lang.UnityRuntimeServices.Invoke(cameraObjectScript, "jumpTo", new object[]{gpsLat * -1, gpsLng}, typeof(MonoBehaviour));
				// The history shifts before it is read, so actionPointObject0, 1 and 2 show the new
				// record and the two before it.
				actionObj2 = actionObj1;
				actionObj1 = actionObj0;
				actionObj0 = tmp;				
				
				gpsLat = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(actionObj0, "gameobjectLat"), System.Globalization.CultureInfo.InvariantCulture);
				gpsLng = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(actionObj0, "gameobjectLng"), System.Globalization.CultureInfo.InvariantCulture);				
				RotateGameObjectTo(actionPointObject0, gpsLat * -1,  gpsLng -180);
				
				gpsLat = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(actionObj1, "gameobjectLat"), System.Globalization.CultureInfo.InvariantCulture);
				gpsLng = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(actionObj1, "gameobjectLng"), System.Globalization.CultureInfo.InvariantCulture);				
				RotateGameObjectTo(actionPointObject1, gpsLat * -1,  gpsLng -180);								
				
				gpsLat = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(actionObj2, "gameobjectLat"), System.Globalization.CultureInfo.InvariantCulture);
				gpsLng = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(actionObj2, "gameobjectLng"), System.Globalization.CultureInfo.InvariantCulture);				
				RotateGameObjectTo(actionPointObject2, gpsLat * -1,  gpsLng -180);												

				/* GameObject is always child of a rotated "planet" object */
				gameobject_new.transform.parent = worldObject.transform;					
			}						
			waiter = 20;
		}
		
		/* change View when the "LIVE" is really the live .. mainly for the display of laichenberg */
		if(inDieserDeponieCounter == 23) { ((TextMesh)gameobjectLive.GetComponent(typeof(TextMesh))).text = "+++ LIVE +++ INCOMING FRAGS +++ LIVE +++ "; }
		
		/* Load trash container level instead of this gameworld */
		if(inDieserDeponieCounter > maxDeponieBodies) { print("Load Trash Container"); Application.LoadLevel("LaichenbergTrashContainer"); return; }
	}
	
	public void addRandomBody()
	{
		inDieserDeponieCounter += 1;
		DeadBodyWorld x = new DeadBodyWorld();
		x.gameobjectId = String.Empty;
		x.gameobjectIp = "1.1.1.1";
		x.gameobjectLat = "40.3";
		x.gameobjectLng = "8.5";
		x.gameobjectTown = "Local";
		x.gameobjectCountry = "Designers Republic";
		x.gameobjectVirtualX = "100";
		x.gameobjectVirtualY = "20";
		x.gameobjectCreate = String.Empty;

		arrBodies[arrBodies.Count] = x;
	}
	
	public void OnGUI()
	{
	}


    public System.Collections.IEnumerator checkDeadBodies()
    {
		string urlFound = "http://fragstream.example/load.php?action=get&actionSub=locations&actgameobjectid=" + actualId;
    	// When loadFromInternet is false the coroutine ends at once and internetActive keeps its
    	// value.
    	if(loadFromInternet == true) {
			WWW www = new WWW(urlFound);
        	yield return www;

			// Any request error switches to offline mode and shows a message; the next successful
			// reply switches back.
			if (www.error != null) {
				// We have a problem, no internet probable!
				((TextMesh)gameobjectStatusText.GetComponent(typeof(TextMesh))).text = "no access to internet.\ncould not get latest fraqs.\nUse random for visualisation.\nplease connect to the internet\nand 'enjoy' the worldwide stream.";
				internetActive = false;
				internetActiveError += 1;
				// Show some visual effects about the free running system
				if(internetActiveError == 1) addRandomBody();
			} else {
				string txt = Encoding.UTF8.GetString(www.bytes);
				doIncomingBodies(txt);
				internetActive = true;				
			}
        }
    }

	public void doIncomingBodies(object txt)
	{
		// The reply is split into lines and each line into ';' fields. The first line carries only
		// the id. Every later line is one entry with id, ip, country, town, x, y, lat, lng and
		// create date at fields 0, 1, 2, 3, 4, 5, 7, 8 and 10.
		object arrRawLines = UnityScript.Lang.UnityRuntimeServices.Invoke(txt, "Split", new object[]{'\n'}, typeof(MonoBehaviour));
		for(int i=0 ; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, Boo.Lang.Runtime.RuntimeServices.GetProperty(arrRawLines, "Length"))) ; ++i)
		{
			object lineTmp = Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawLines, string.Empty, new object[]{i});

			object arrRawInfo = UnityScript.Lang.UnityRuntimeServices.Invoke(lineTmp, "Split", new object[]{';'}, typeof(MonoBehaviour));
			if( i == 0 ) {				
				actualId = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", String.Empty, Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{0})), typeof(string));
			} else {
				// Lines whose first field has one character or none, such as the empty piece after
				// a trailing newline, are skipped.
				if( Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{0}), "Length"),1)) )
				{
					DeadBodyWorld x = new DeadBodyWorld();
					x.gameobjectId = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{0}), typeof(string));
					x.gameobjectIp = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{1}), typeof(string));
					x.gameobjectLat = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{7}), typeof(string));
					x.gameobjectLng = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{8}), typeof(string));
					x.gameobjectTown = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{3}), typeof(string));				
					x.gameobjectCountry = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{2}), typeof(string));
					x.gameobjectVirtualX = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{4}), typeof(string));
					x.gameobjectVirtualY = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{5}), typeof(string));
					x.gameobjectCreate = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{10}), typeof(string));
					arrBodies[arrBodies.Count] = x;
				}
			}
		} 
	}
			
	public void RotateGameObjectTo (object gameObjectThis, object gpsLat, object gpsLng)
	{
		// Both values are negated and used as X and Y Euler angles with Z zero, replacing the
		// local rotation outright.
		object tmpMinusB = Boo.Lang.Runtime.RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", gpsLat);
		object tmpMinusC = Boo.Lang.Runtime.RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", gpsLng);
		Vector3 tmpRotaPos = new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(tmpMinusB), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(tmpMinusC), 0);
		
		object tmpTransformRef = Boo.Lang.Runtime.RuntimeServices.GetProperty(gameObjectThis, "transform");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(tmpTransformRef, "localEulerAngles", tmpRotaPos);
		// Lets the late-bound runtime write any value-type change back through the object's
		// transform member.
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges( new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{ 
			new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(gameObjectThis, "transform", tmpTransformRef) } );
	}


	public void  Main (){
	}	

	
}
