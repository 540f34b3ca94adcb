/*
 * Covers the code that exchanges body records with the location server: parsing its
 * semicolon-separated records, the menu's status and news, sending a killed enemy's body, and the
 * trash container, globe and positions scenes that drop bodies or turn markers to each record's
 * latitude and longitude. A Server opened in a using block holds records that the scenes fetch;
 * once it is disposed, the same scenes are checked for their offline text and default positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests
{
	[Fact]
	public void IncomingBodiesAreReadByFieldIndex()
	{
		var projector = (ProjectorLogic)new GameObject("Projector").AddComponent(typeof(ProjectorLogic));
		// The first line gives actualId; each record has 13 fields, and indices 6, 9 and 11 are
		// skipped. The short record and the empty trailing line yield no body, so exactly one
		// remains.
		projector.doIncomingBodies("15\n12;1.2.3.4;Switzerland;Bern;5;6;x;46.9;7.4;y;2026-12-15;z;1\n7;1.1.1.1\n");
		Assert.Equal("15", projector.actualId);
		var body = (DeadBody)Assert.Single(projector.arrBodies);
		Assert.Equal(new[] { "12", "1.2.3.4", "Switzerland", "Bern", "5", "6", "46.9", "7.4", "2026-12-15", "1" },
			new[] { body.gameobjectId, body.gameobjectIp, body.gameobjectCountry, body.gameobjectTown, body.gameobjectVirtualX,
				body.gameobjectVirtualY, body.gameobjectLat, body.gameobjectLng, body.gameobjectCreate, body.gameobjectUniform });
	}

	[Fact]
	public void MenuShowsTheServersHighestIdAndNews()
	{
		using (var server = new Server()) {
			// With the server holding records, the status is still offline at frame 100 while the
			// news has already arrived; one frame later the status shows 2.
			server.Store(2);
			Play.Start("LaichenbergMenu", "frames 100");
			Assert.Equal("offline", Play.Text("statusText"));
			Assert.Equal("hello", Play.Text("newsText"));
			Play.Run("frames 1");
			Assert.Equal("2", Play.Text("statusText"));
		}
		// Once the server is disposed, the menu stays offline with no news.
		Play.Start("LaichenbergMenu", "frames 202");
		Assert.Equal("offline", Play.Text("statusText"));
		Assert.Equal("no news", Play.Text("newsText"));
	}

	[Fact]
	public void PlayersGunKillsAnEnemyAndSendsItsBody()
	{
		using var server = new Server();
		Play.Start("Laichenberg124", "frames 1");
		Transform enemy = Play.Children("Enemies").Single();
		int type = ((HauptmannCharacterDamage)enemy.GetComponent("HauptmannCharacterDamage")).charakterType;
		// Fire is held for 30 frames, then 100 frames let the corpse settle.
		Play.Run("hold Fire1\nframes 30\nrelease Fire1\nframes 100");
		Transform corpse = Play.Children("Enemies").Single();
		Assert.Equal("HauptmannCorpse", corpse.name);
		// The corpse keeps the enemy's rotation to within 2 degrees, rests, and keeps the green
		// chest only for type 1.
		Assert.InRange(Quaternion.Angle(enemy.rotation, corpse.rotation), 0, 2);
		Assert.True(((Rigidbody)corpse.GetComponent(typeof(Rigidbody))).resting);
		Assert.Equal(type == 1, Play.Chest(corpse.gameObject) == "textureVariantGreen");
		Assert.Equal(1, Play.Count("sound dieSound at (0.00, 1.00, 20.00)"));
		// The first line of the reply is the id line, so the first record is at index 1.
		string stored = server.Get("action=get&actionSub=locations&actgameobjectid=").Split('\n')[1];
		// In the record's field order: id 1, loopback IP, Switzerland, Bern, virtual 0 and 20, an
		// empty field, latitude 46.95, longitude 7.45, an empty field, a timestamp, an empty
		// field, then the enemy's type.
		Assert.Matches(@"^1;127\.0\.0\.1;Switzerland;Bern;0;20;;46\.95;7\.45;;[-\d :]+;;" + type + "$", stored);
	}

	[Theory]
	[InlineData(-0.5f, 1)]
	[InlineData(9.5f, 0)]
	public void DroppedBodyLandsAndSoundsOnceBelowFive(float floorY, int sounds)
	{
		Play.Start("LaichenbergTrashContainer");
		Play.Find("Floor").transform.position = new Vector3(0, floorY, 0);
		Play.Run("frames 150");
		Assert.True(Play.Get<Rigidbody>("Body").resting);
		Assert.Equal(sounds, Play.Count("sound Body"));
		// A second collision sent by hand adds no sound, so landing sounds at most once.
		Play.Find("Body/HauptmannContainer/hauptmann115").SendMessage("OnCollisionEnter", new Collision { other = Play.Get<Collider>("Floor") });
		Assert.Equal(sounds, Play.Count("sound Body"));
	}

	[Fact]
	public void TrashContainerOfflineDropsRandomGreenBodies()
	{
		Play.Start("LaichenbergTrashContainer", "frames 22");
		Assert.StartsWith("no access to internet.", Play.Text("statusText"));
		Assert.Equal("textureVariantGreen", Play.Chest(Play.Find("Body")));
		Play.Run("key x\nframes 1");
		Assert.Equal("LaichenbergMenu", Application.loadedLevelName);
		Play.Start("LaichenbergTrashContainer", "frames 1");
		// Raising the counter to 251 makes the next frame print and reload the scene, which gives
		// the second load counted.
		Play.Get<ProjectorLogic>("ProjectorLogic").inDieserDeponieCounter = 251;
		Play.Run("frames 1");
		Assert.Equal(1, Play.Count("print: Load Trash Container"));
		Assert.Equal(2, Play.Count("loaded LaichenbergTrashContainer"));
	}

	[Fact]
	public void TrashContainerDropsTheServersBodiesInTurn()
	{
		using var server = new Server();
		server.Store(12);
		Play.Start("LaichenbergTrashContainer", "frames 22");
		var projector = Play.Get<ProjectorLogic>("ProjectorLogic");
		Assert.Equal("12", projector.actualId);
		Assert.Matches(@"^Bern  Switzerland \(\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\)$", Play.Text("statusText"));
		// Two spaces separate town and country in the status.
		Assert.Equal("fraq amount: 10", Play.Text("statusId"));
		// Setting the counter to 22 and running 21 frames drops the next body: the amount rises to
		// 11 and a second green Body appears.
		projector.inDieserDeponieCounter = 22;
		Play.Run("frames 21");
		Assert.Equal("fraq amount: 11", Play.Text("statusId"));
		Assert.Equal(new[] { null, "textureVariantGreen" }, Play.All("Body").Select(Play.Chest));
		Assert.Equal("+++ LIVE +++ INCOMING FRAGS +++ LIVE +++", Play.Text("liveText"));
		server.Store(1);
		// After more records are stored, 60 frames bring arrBodies to four.
		Play.Run("frames 60");
		Assert.Equal(4, projector.arrBodies.Count);
	}

	[Fact]
	public void GlobePlacesAMarkerForEachRecord()
	{
		using (var server = new Server()) {
			server.Store(12);
			Play.Start("LaichenbergWorld", "frames 43");
			Play.Get<WorldCard>("WorldCard").inDieserDeponieCounter = 22;
			Play.Run("frames 21");
			Assert.Equal(3, Play.Children("Globe").Count(t => t.name == "Marker"));
			// Marker and camera are checked against 180 minus the longitude, so 7.45 gives 172.55;
			// the camera takes the negated latitude at a distance of 10 from the origin.
			Play.Turned("Globe/Marker", 46.95f, 172.55f);
			Play.Turned("Camera", -46.95f, 7.45f);
			Assert.Equal(10, Vector3.Distance(Play.Find("Camera").transform.position, Vector3.zero), 3);
			// Unlike the trash container, the globe's live text ends with a space.
			Assert.Equal("+++ LIVE +++ INCOMING FRAGS +++ LIVE +++ ", Play.Text("liveText"));
		}
		// Started offline inside WithDecimalComma, the marker still lands at 40.3, 171.5.
		Play.WithDecimalComma(() => Play.Start("LaichenbergWorld", "frames 22"));
		Assert.StartsWith("no access to internet.", Play.Text("statusText"));
		Play.Turned("Globe/Marker", 40.3f, 171.5f);
	}

	[Fact]
	public void ActionPointsShowTheThreeNewestRecords()
	{
		Play.Start("LaichenbergWorld");
		var card = Play.Get<WorldCard>("WorldCard");
		// Turning off loadFromInternet lets the hand-fed records stand alone.
		card.loadFromInternet = false;
		card.doIncomingBodies("13\n10;ip;CH;Bern;1;2;;10;20;;c\n11;ip;CH;Bern;1;2;;30;40;;c\n12;ip;CH;Bern;1;2;;50;60;;c");
		Play.Run("frames 43");
		// The newest record goes to ActionPoint0: latitude 50 and longitude 60 give (50, 120)
		// under 180 minus longitude.
		Play.Turned("ActionPoint0", 50, 120);
		Play.Turned("ActionPoint1", 30, 140);
		Play.Turned("ActionPoint2", 10, 160);
	}

	[Fact]
	public void PositionsTurnThePointerToEachRecord()
	{
		using (var server = new Server()) {
			server.Store(12);
			Play.Start("WorldCardPositions", "frames 43");
			Assert.Matches(@"^\+\+\+ ID: 11 \+ Bern  Switzerland \+ [-\d :]+ \+\+\+$", Play.Text("statusText"));
			// The pointer uses the same 180 minus longitude rule as the globe, and offline it
			// falls back to 40.3, 171.5 even with decimal commas.
			Play.Turned("Pointer", 46.95f, 172.55f);
			Assert.Equal("+++ LIVE +++ INCOMING FRAGS +++ LIVE +++", Play.Text("liveText"));
		}
		Play.WithDecimalComma(() => Play.Start("WorldCardPositions", "frames 22"));
		Assert.StartsWith("no access to internet.", Play.Text("statusText"));
		Play.Turned("Pointer", 40.3f, 171.5f);
	}
}
