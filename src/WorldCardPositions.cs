/*
 * Holds location records as strings and drives a single pointer object from a stream of them.
 * WorldCardPositions polls a server on one fixed-step countdown and parses each reply in
 * doIncomingBodies into DeadBodyWorldPosition entries queued in arrBodies. On a second countdown
 * it takes the next entry, shows its details in the status text and turns positionPointerObj to
 * its coordinates. A failed request switches to queuing local random entries, and once any entry
 * has been shown the live banner text is kept set.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class DeadBodyWorldPosition
{
	/// <summary>
	/// Fields stay strings as received, and latitude and longitude are parsed to float only when an
	/// entry is shown. Both creation paths below overwrite every field.
	/// </summary>
	public string gameobjectId = String.Empty;
	public string gameobjectIp =  String.Empty;
	public string gameobjectTown = String.Empty;
	public string gameobjectCountry = String.Empty;
	public string gameobjectLat = "43.5";
	public string gameobjectLng = "8.5";					
	public string gameobjectVirtualX = String.Empty;
	public string gameobjectVirtualY = String.Empty;					
	public string gameobjectCreate = String.Empty;

}

[Serializable]
public class WorldCardPositions : MonoBehaviour
{				
	int maxDeponieBodies = 250;
	/// <summary>
	/// internetActive follows the last completed request. internetActiveError only counts up, so
	/// just the first failure queues a random entry straight away, and later ones rely on the
	/// chance per poll.
	/// </summary>
	public bool internetActive = true;
	public int internetActiveError = 0;
	/// <summary>
	/// Sent with each request and replaced by the first field of each reply; Start empties it
	/// before the first request.
	/// </summary>
	public string actualId = "-1";

	public bool loadFromInternet = true;

	public UnityScript.Lang.Array arrBodies = new UnityScript.Lang.Array();
	public int arrBodyIndex = 0;
	// set to 10
	public int waiter = 10;
	/// <summary>
	/// Countdowns that fire below zero. Reset to 100 and to 20, they give a request every 101 fixed
	/// steps and a display every 21, and Start zeroes both so each fires on the first step.
	/// </summary>
	public int checkBodyCounter = 0;

	// gameobjects we need
	public GameObject generateObjectType;
	public GameObject gameobjectStatusText;
	public GameObject gameobjectStatusId;
	private object statusTextScript;
	public GameObject gameobjectLive;

	public int inDieserDeponieCounter = 0;
	
	public GameObject worldObject;		
	/// <summary>
	/// Set once the first entry is shown and never cleared, after which FixedUpdate writes the live
	/// banner text on every step.
	/// </summary>
	private bool liveNow = false;
	public GameObject positionPointerObj;
	
	// Use this for initialization
	public void Start ()
	{
		Screen.showCursor = false;
		actualId = String.Empty;
		
		waiter = 0;
		checkBodyCounter = 0;
		
		// Only checked for presence before writing the status text; the text itself is written
		// through a fresh GetComponent call.
		statusTextScript = gameobjectStatusText.GetComponent("TextMesh");		
	}
	
	// Update is called once per frame
	public void FixedUpdate()
	{
		checkBodyCounter -= 1;
		if(checkBodyCounter < 0)
		{
			StartCoroutine(checkDeadBodies());
			checkBodyCounter = 100;
			
			// Range(0,3) on ints returns 0, 1 or 2, so roughly one poll in three adds a random
			// entry while offline.
			if(internetActive == false && UnityEngine.Random.Range(0,3) == 0) addRandomBody();
		}
		
		
		waiter -= 1;		
		if(waiter<0)
		{
			if(arrBodies.Count > arrBodyIndex)
			{
				object tmp = arrBodies[arrBodyIndex];
				arrBodyIndex += 1;
				
				// Entries with an empty create field, which includes every random entry, leave the
				// status text as it was.
				if(Boo.Lang.Runtime.RuntimeServices.ToBool(statusTextScript) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectCreate"), string.Empty))
					((TextMesh)gameobjectStatusText.GetComponent(typeof(TextMesh))).text = "+++ ID: " + Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectId") + " + " 
						+ Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectTown") + "  " 
						+ Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectCountry") + " + " 
						+ Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectCreate") + " +++";
				
				 /* Let the ball roll .. set it to the update position of the info on the other system. */
				float gpsLat = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectLat"), System.Globalization.CultureInfo.InvariantCulture);
				float gpsLng = Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(tmp, "gameobjectLng"), System.Globalization.CultureInfo.InvariantCulture);					
				// RotateGameObjectTo negates both arguments again, so latitude 43.5 and longitude
				// 8.5 set the pointer's local Euler angles to (43.5, 171.5, 0).
				RotateGameObjectTo(positionPointerObj, gpsLat * -1,  gpsLng -180);
				liveNow = true;
			}						
			waiter = 20;
		}
		
		/* change View when the "LIVE" is really the live .. mainly for the display of laichenberg */
		if(liveNow) { ((TextMesh)gameobjectLive.GetComponent(typeof(TextMesh))).text = "+++ LIVE +++ INCOMING FRAGS +++ LIVE +++"; }
	}
	
	public void addRandomBody()
	{
		inDieserDeponieCounter += 1;
		DeadBodyWorldPosition x = new DeadBodyWorldPosition();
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
		string urlFound = "http://fragstream.example/load.php?action=get&actionSub=deadlimitfloor&actgameobjectid=" + actualId;
    	// With loadFromInternet false the coroutine ends without a request and nothing changes.
    	if(loadFromInternet == true) {
			WWW www = new WWW(urlFound);
        	yield return www;

			// Any error, whatever its cause, switches to offline mode until a later request
			// succeeds.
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
		// The first line of the reply holds the id in its first field. Every later line is split
		// on ';' into one entry, with lat and lng at fields 7 and 8, town at 3, country at 2 and
		// create date at 10.
		object arrRawLines = UnityScript.Lang.UnityRuntimeServices.Invoke(txt, "Split", new object[]{'\n'}, typeof(MonoBehaviour));
		for(int i=0 ; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, Boo.Lang.Runtime.RuntimeServices.GetProperty(arrRawLines, "Length"))) ; ++i)
		{
			object lineTmp = Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawLines, string.Empty, new object[]{i});

			object arrRawInfo = UnityScript.Lang.UnityRuntimeServices.Invoke(lineTmp, "Split", new object[]{';'}, typeof(MonoBehaviour));
			if( i == 0 ) {				
				actualId = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", String.Empty, Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{0})), typeof(string));
			} else {
				// A first field of at most one character skips the line, which covers the empty
				// piece after a trailing newline.
				if( Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(arrRawInfo, string.Empty, new object[]{0}), "Length"),1)) )
				{
					DeadBodyWorldPosition x = new DeadBodyWorldPosition();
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
		// Negates both values and applies them as X and Y Euler angles with Z zero, replacing the
		// whole local rotation rather than adding to it.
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
