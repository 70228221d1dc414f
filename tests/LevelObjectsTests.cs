/*
 * Builds each small level object by hand, steps the simulated engine and checks what each one does
 * to transforms, bodies and sprites. Contacts are delivered with SendMessage under the handler
 * names the physics engine calls, so trigger and collision code runs without colliders touching.
 * The first test puts everything in one scene and checks it at two points in time, so its later
 * assertions depend on the time already run. The other two tests follow the moving tiles across a
 * pause and across a coarse step that the test applies itself.
 */
using UnityEngine;
using Xunit;

/// <summary>The small level objects, each run by the frame loop and fed contacts as the physics engine would.</summary>
public class LevelObjectsTests : GameTest {

	/// <summary>
	/// Places a new named transform at x, y on the z = 0 plane; used for waypoints and pivots.
	/// </summary>
	static Transform At(string name, float x, float y) {
		Transform t = Make<Transform>(name);
		t.position = new Vector3(x, y, 0f);
		return t;
	}

	/// <summary>
	/// Gives a new body a starting velocity, so a test can see whether a component zeroes or
	/// changes it.
	/// </summary>
	static Rigidbody2D Body(string name, Vector2 velocity) {
		Rigidbody2D body = Make<Rigidbody2D>(name);
		body.velocity = velocity;
		return body;
	}

	[Fact]
	public void EachLevelObjectDoesWhatItsCodeSays() {
		FPMovingTile moving = Make<FPMovingTile>("Moving");
		moving.wayPoint1 = At("Point1", 1f, 0f);
		moving.wayPoint2 = At("Point2", -1f, 0f);
		// The tile is made through Body, so its object carries a Rigidbody2D.
		moving.movingTile = Body("Tile", new Vector2()).transform;
		FPMovingTileVel movingVel = Make<FPMovingTileVel>("MovingVel");
		movingVel.wayPoint1 = At("Top", 0f, 2f);
		movingVel.wayPoint2 = At("Bottom", 0f, -2f);
		movingVel.movingTile = Body("VelTile", new Vector2()).transform;
		// The velocity tile starts on its top waypoint, so after 0.08 s it is expected to head
		// down at -5.
		movingVel.movingTile.position = new Vector3(0f, 2f, 0f);
		FPTileRotate tileRotate = Make<FPTileRotate>("TileRotate");
		tileRotate.rotatePoint = At("Pivot", 1f, 0f);
		tileRotate.rotateSpeed = 90f;
		FPRotateObject rotate = Make<FPRotateObject>("Rotate");
		rotate.rpmXYZ = new Vector3(0f, 0f, 10f);
		FPForceField field = Make<FPForceField>("Field");
		field.velocityVector = new Vector3(0f, 3f, 0f);
		Rigidbody2D pushed = Body("Pushed", new Vector2(1f, 1f));
		Rigidbody2D pinned = Body("Pinned", new Vector2(4f, 4f));
		pinned.gameObject.AddComponent<FPLimitVel>();
		FPFixRotation upright = Make<FPFixRotation>("Upright");
		upright.transform.eulerAngles = new Vector3(0f, 0f, 30f);
		Rigidbody2D ceiling = Body("Ceiling", new Vector2(1f, 1f));
		ceiling.gameObject.AddComponent<FPHitCeilingKinematic>();
		Rigidbody2D centre = Body("Centre", new Vector2(1f, 1f));
		centre.gameObject.AddComponent<FPAnimateBallCollideCenter>();
		FPPropertySetter setter = Make<FPPropertySetter>("Setter");
		setter._spriteSetTransparent = true;
		// The sprite starts half grey and opaque. After one frame its alpha is expected to be 0,
		// with the red value of 0.5 kept in originalColor.
		setter.gameObject.AddComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		GameObject pools = new GameObject("Pools");
		pools.tag = "Pools";
		// Two managers each get a prefab of the Pools-tagged object, and only one object with that
		// tag is expected to remain afterwards.
		for (int i = 0; i < 2; i++) Make<FPPoolsManager>("PoolsManager").poolsPrefab = Engine.Prefab(pools).gameObject;
		Engine.Frame();

		// Checked early in the run: the plain tile is expected to be halfway from waypoint1 at x =
		// 1 toward x = 0, and the limited body to be stopped.
		Engine.Run(0.08f);
		Assert.Equal(0.5f, moving.movingTile.position.x, 3);
		Assert.Equal(-5f, movingVel.movingTile.GetComponent<Rigidbody2D>().velocity.y);
		Assert.Equal(new Vector2(), pinned.velocity);
		Assert.Equal(new Vector3(), upright.transform.eulerAngles);
		Assert.Equal(0f, setter.GetComponent<tk2dSprite>().color.a);
		Assert.Equal(0.5f, setter.originalColor.r);
		Assert.Single(GameObject.FindGameObjectsWithTag("Pools"));

		// The collider is added only now, so GetComponent<Collider2D> has something to pass as the
		// trigger argument.
		pushed.gameObject.AddComponent<CircleCollider2D>();
		field.SendMessage("OnTriggerEnter2D", pushed.GetComponent<Collider2D>());
		// Entering the field leaves y at 1 for now; it reaches the field's 3 only after time
		// passes.
		Assert.Equal(1f, pushed.velocity.y);
		// WallAnimateTop is passed as the second argument to Make, and the ceiling and centre
		// bodies are expected to react to a wall made this way.
		Collider2D wall = Make<CircleCollider2D>("Wall", "WallAnimateTop");
		// Losing contact with that wall is expected to make the ceiling body kinematic and to zero
		// its velocity.
		ceiling.SendMessage("OnCollisionExit2D", new Collision2D { collider = wall });
		Assert.True(ceiling.isKinematic);
		Assert.Equal(new Vector2(), ceiling.velocity);
		centre.SendMessage("OnTriggerEnter2D", wall);
		Assert.True(centre.isKinematic);

		Engine.Run(0.9f);
		Assert.Equal(3f, pushed.velocity.y);
		Assert.Equal(0.8f, moving.movingTile.position.x, 3);
		// Expected exactly: a counter-clockwise quarter turn about the pivot at (1, 0) takes the
		// tile from the origin to (1, -1). At 90 degrees a second, a quarter turn takes one
		// second.
		Assert.Equal(new Vector3(1f, -1f, 0f), tileRotate.transform.position);
		// 10 rpm is 60 degrees per second, so 60 degrees is one second of turning.
		Assert.Equal(60f, rotate.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void APausedTileOnItsWaypointStaysThereAndMovesOnAfterResume() {
		// A button named BtnPause has to exist before the pause component's first frame.
		Make<BoxCollider>("BtnPause");
		FPPauseGame pause = Make<FPPauseGame>("Pause");
		Engine.Frame();
		pause.PauseGame();
		FPMovingTile moving = Make<FPMovingTile>("Moving");
		moving.wayPoint1 = At("Point1", 1f, 0f);
		moving.wayPoint2 = At("Point2", -1f, 0f);
		moving.movingTile = Body("Tile", new Vector2()).transform;
		moving.movingTile.position = new Vector3(1f, 0f, 0f);
		// While paused for 0.5 s, the tile is expected to stay exactly on waypoint1.
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(1f, 0f, 0f), moving.movingTile.position);

		// The pause ends when the resume animation's completion handler is called, not when resume
		// is requested.
		pause.ResumeGameAnimationCompleted();
		Engine.Run(0.2f);
		// After 0.2 s the tile has moved 0.9 from x = 1 toward waypoint2 at x = -1.
		Assert.Equal(0.1f, moving.movingTile.position.x, 3);
	}

	[Fact]
	public void AFastVelocityTileTurnsAtWaypointsOffItsStepGridAndBesideItsPath() {
		FPMovingTileVel tile = Make<FPMovingTileVel>("MovingVel");
		tile.speed = 6f;
		// At speed 6 the tile moves 0.12 per 0.02 s step. From y = 0, neither 1.98 nor -2.03 is a
		// multiple of 0.12, so it never lands on a waypoint, and the waypoints sit at x = 0.5
		// while the tile stays at x = 0.
		tile.wayPoint1 = At("Top", 0.5f, 1.98f);
		tile.wayPoint2 = At("Bottom", 0.5f, -2.03f);
		Rigidbody2D body = Body("VelTile", new Vector2());
		tile.movingTile = body.transform;
		int turns = 0;
		// Each pass runs a frame and then moves the body by velocity × 0.02 itself, so only the
		// velocity the tile sets moves it. Any change in y velocity counts as a turn, including
		// the first change from rest.
		for (int i = 0; i < 200; i++) {
			float before = body.velocity.y;
			Engine.Frame();
			if (body.velocity.y != before) turns++;
			body.transform.position += (Vector3)(body.velocity * 0.02f);
			// The bounds are 0.001 wider than the waypoints, so the tile must never overshoot
			// either waypoint by more than that.
			Assert.InRange(body.transform.position.y, -2.031f, 1.981f);
		}
		// 200 steps of 0.12 cover 24 units, about three round trips of the 4.01-unit path, so at
		// least 6 changes are expected.
		Assert.True(turns >= 6);
	}
}
