/*
 * Drives a main menu from named menu points. DoCommand gets a point and whether it was clicked.
 * Hovering shows a text in infoTextObject and textures on the background boxes. Clicking loads a
 * scene, opens a web page or quits. Start selects the intro point and fetches news once.
 * FixedUpdate polls the server repeatedly for a status text.
 */
using System.Collections;
using UnityEngine;


[System.Serializable]
public class MenuLogic : MonoBehaviour {
	public string infoText="laichenberg (defekt3)";
	public GameObject infoTextObject;
	public GameObject backgroundBox0;
	public GameObject backgroundBox1;
	public GameObject backgroundBox2;
	public GameObject backgroundBox3;
	public Texture2D textureClear;
	public Texture2D textureMountain0 ;
	public Texture2D textureMountain1 ;

	public Texture2D textureIngame0 ;
	public Texture2D textureIngame1 ;
	
	public Texture2D textureStory0 ;
	public Texture2D textureStory1 ;

	public Texture2D textureZallevel0 ;
	public Texture2D textureZallevel1 ;
	
	public Texture2D textureWeb0 ;
	public Texture2D textureWeb1 ;

	public Texture2D textureGlobe0 ;

	public Texture2D textureWebsite0 ;
	
	public Texture2D textureExit0 ;
	public Texture2D textureExit1 ;
	
	/// <summary>
	/// Last point other than "actual", replayed when "actual" is clicked or DoActualCommand runs;
	/// menupointOld only decides whether a change of point plays the sound.
	/// </summary>
	private string actualMenupoint = "";
	private string menupointOld = "";

	/// <summary>
	/// Counts fixed steps between server polls.
	/// </summary>
	private int counterId = 0;


	public GameObject gameobjectStatusText ;
	public GameObject gameobjectNewsText ;

	/// <summary>
	/// Both coroutines set internetActive to true on success and false on error;
	/// internetActiveError only ever grows, once per failed request.
	/// </summary>
	private bool internetActive=false;
	private int internetActiveError=0;


	public void Start () {

        Screen.showCursor = true;

		// Called as a click, so at startup the sound plays twice: once because menupointOld is
		// still empty, and once for the click.
		DoCommand("laichenberg",true);

		StartCoroutine (checkNews ());

	}


	
	/// <summary>
	/// If no point has been chosen yet, actualMenupoint is empty, so no branch matches and only the
	/// final texture copy runs.
	/// </summary>
	public void DoActualCommand(){
		DoCommand(actualMenupoint,true);
	}

	public void DoSound(){
        audio.Play();
	}

	/// <summary>
	/// A change of point plus a click plays the sound twice.
	/// </summary>
	public void DoCommand(string menupoint, bool onclick){
		if (menupointOld != menupoint) 
				DoSound ();

		menupointOld = menupoint;

		if (onclick)
				DoSound ();



		// A click on "actual" recurses with the remembered point. Example: hover "play", then
		// click "actual". The outer call plays twice (change plus click), and the inner call plays
		// twice more, because menupointOld is now "actual", before loading the scene.
		if (menupoint == "actual") {
					if (onclick)
										DoCommand (actualMenupoint, true);

			} else {
					actualMenupoint = menupoint;
			}




		// This point ignores onclick, so a click shows the same text as a hover.
		if (menupoint == "laichenberg") {
				SetText ("laichenberg(defect3)"
							+ "\nfraq spawn"
							+ "\nlaichenberg is an egoshooter with a defect. \n frags (kills) are corpses; \nand unlike in other games, \nthey do not disappear."+"\ngameart game"
							);


                ClearAllBoxes();
				backgroundBox1.renderer.material.mainTexture =  textureIngame0;
			}


		if (menupoint == "play") {
					if (onclick) {
                        Application.LoadLevel("LaichenbergStoryThenGame");
					} else {	
							SetText ("laichenberg is an egoshootergame."
							         + "\nuse cursor or the keys wasd,\nspacebar, shift and mouse"
							         + "\n");
                            ClearAllBoxes();
							backgroundBox1.renderer.material.mainTexture =  textureIngame1;
							backgroundBox3.renderer.material.mainTexture =  textureIngame1;
					}
				}

		if (menupoint == "mountain") {
					if (onclick) {
                    Application.LoadLevel("LaichenbergTrashContainer");
					} else {
							SetText ("look into the worldwide stream of"
							         + "\nthe disposed bodies of this game.");
                            ClearAllBoxes();
							backgroundBox1.renderer.material.mainTexture =  textureMountain0;
						}
				}

		if (menupoint == "globe") {
					if (onclick) {
						Application.LoadLevel("LaichenbergWorld");

					} else {
							SetText ("look at the fraqs globe"
							         + "\n.");

                            ClearAllBoxes();
							backgroundBox1.renderer.material.mainTexture =  textureGlobe0;
						}
		}

		if (menupoint == "story") {
			if (onclick) {
				Application.LoadLevel("LaichenbergStory"); 
			
				} else {
						SetText ("" 
								 + "\nthis gameart project by velarte\n refers to friedrich dürrenmatt's \nnarrative fragment \n'winterkrieg in tibet' (winter war in tibet)."
						         +"\n the famous writer and dramatist broke \nwar down into the simple formula:\n never put the enemy in question."
								 +"\n but what happens \nif there isn't an enemy anymore? \nif all of a sudden the enemy is amiss? \ndown in the bunker systems \nunder the himalayas time came to a standstill. \nsoldier 23 had battled\n his way through the rèduit\n systems of switzerland and through wartorn\n neighbour areas during the war." 
								 +"\n click for more!");
						ClearAllBoxes();
						backgroundBox1.renderer.material.mainTexture =  textureStory0;
						backgroundBox3.renderer.material.mainTexture =  textureStory0;
					}
				}
		// A click opens a page in the browser instead of loading a scene.
		if (menupoint == "zallevel") {
			if (onclick) {
				Application.OpenURL ("http://www.velarte.example/");
			} else {
					SetText ("velarte is an art group "
							 + "\nthat is looking to find "
							 + "\nnew ways of communication"
							 + "\n by tapping into the subconscious streams "
							 + "\nof human minds and network data. ");
					ClearAllBoxes();
					backgroundBox1.renderer.material.mainTexture =  textureWeb0;
					backgroundBox3.renderer.material.mainTexture =  textureWeb0;
				}




		}
		
		// Only logs on click; a hover neither changes the text nor clears the boxes.
		if (menupoint == "about") { 
					if (onclick) {
						print ("about");
					}
				}
		
		if (menupoint == "web") {
					if (onclick) {
						Application.OpenURL ("http://laichenberg.velarte.example/");

					} else {
							SetText (
									 "\nlook at the webpage of laichenberg."+"\nlaichenberg.velarte.example" );
                            ClearAllBoxes();
							backgroundBox1.renderer.material.mainTexture =  textureWebsite0;
							backgroundBox3.renderer.material.mainTexture =  textureWebsite0;
					}
				}


		
		if (menupoint == "quit") {
					if (onclick) {
						print ("quit");
						Application.Quit ();
					} else {
							SetText (
									 "\nexit to desktop.");
                           ClearAllBoxes();
						backgroundBox1.renderer.material.mainTexture =  textureExit0;
						backgroundBox3.renderer.material.mainTexture =  textureExit0;
					}
				}




		
		
		// Box 3 always ends up mirroring box 1, whichever branch ran. For "about" or an unknown
		// point it copies whatever box 1 already showed.
		backgroundBox3.renderer.material.mainTexture =  backgroundBox1.renderer.material.mainTexture;
	}
	
    /// <summary>
    /// Every hover view calls this first, so textures left over from the previous point never
    /// remain.
    /// </summary>
    public void ClearAllBoxes()
    {
        
        backgroundBox0.renderer.material.mainTexture = textureClear;
        backgroundBox1.renderer.material.mainTexture = textureClear;
        backgroundBox2.renderer.material.mainTexture = textureClear;
        backgroundBox3.renderer.material.mainTexture = textureClear;
    }



    /// <summary>
    /// infoTextObject must carry a TextMesh.
    /// </summary>
    public void SetText(string text)
    {
        ((TextMesh)infoTextObject.GetComponent("TextMesh")).text = text;
    }

    /// <summary>
    /// The counter starts a request when it passes 100, then resets. That is one poll every 101
    /// fixed steps, about 2.02 s at Unity's default 0.02 s step. A slow request can still be
    /// running when the next one starts.
    /// </summary>
    public void FixedUpdate()
    {
        counterId += 1;
        if (counterId > 100)
        {
            StartCoroutine(checkDeadBodies());
            counterId = 0;
        }

    }

    public IEnumerator checkDeadBodies()
    {

        string textURL = "http://laichenberg.velarte.example/load.php?action=get&actionSub=lastId";
        WWW www = new WWW(textURL);
        // Yielding the WWW suspends the coroutine until the download finishes or fails; only then
        // are error and bytes read.
        yield return www;
        if (www.error != null)
        {
            internetActive = false;
            internetActiveError += 1;
        }
        else
        {
            // The whole response body is decoded as UTF-8 and shown as-is in the status text.
            string strLastPackageNr = System.Text.Encoding.UTF8.GetString(www.bytes);
            ((TextMesh)gameobjectStatusText.GetComponent(typeof(TextMesh))).text = strLastPackageNr ;

            internetActive = true;

        }

    }


    /// <summary>
    /// Uses the same request pattern as checkDeadBodies, but Start runs it only once, and the
    /// result goes to the news text.
    /// </summary>
    public IEnumerator checkNews()
    {

        string textURL = "http://laichenberg.velarte.example/news.php";
        WWW www = new WWW(textURL);
        yield return www;
        if (www.error != null)
        {
            internetActive = false;
            internetActiveError += 1;
        }
        else
        {
            string s = System.Text.Encoding.UTF8.GetString(www.bytes);
            ((TextMesh)gameobjectNewsText.GetComponent(typeof(TextMesh))).text = s;

            internetActive = true;

        }

    }

	
    public void Main()
    {

    }
}
