/*
 * Drives scenes through the test engine to cover cars, traffic, the wanted level, the
 * garbage-truck mission, grenades, homing missiles, mesh bursts, health and camera presets. The
 * checks run in simulated time: Engine.Run moves the clock forward, while Touch, Part and Collide
 * raise contact events between objects. Many checks pick a time just before and just after a delay
 * so the exact point where something happens is pinned down. Shown and Find read scene objects by
 * name, and GameConstants holds static counters that carry over between calls.
 */
using System.Linq;
using SWS;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Touching the car first is what makes enterCarCheck accept it, and 2.1 simulated seconds lets
    /// the delayed entry finish before the caller checks anything.
    /// </summary>
    static GamePlayManager PlayInCar(string car)
    {
        GamePlayManager gpm = Play(2);
        Engine.Touch(gpm.player, Find(car));
        gpm.enterCarCheck();
        Engine.Run(2.1f);
        return gpm;
    }

    [Fact]
    public void EnteringACarHandsControlToItAndExitingReturnsToFoot()
    {
        GamePlayManager gpm = PlayInCar("trafficCar");
        GameObject car = Find("trafficCar");
        Assert.Same(car, gpm.activeCar);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(car.GetComponent<splineMove>().stopped);
        // While the player drives, the car takes the Player tag and stops on its spline; exiting
        // puts back the Traffic tag.
        Assert.Equal("Player", car.tag);
        Assert.Same(car.transform, gpm.player.transform.parent);
        Assert.True(Shown("carCam") && Shown("carControls") && Shown("exitCarBtn"));
        Assert.False(Shown("mainCam") || Shown("player") || Shown("playerControls") || Shown("enterCarBtn"));
        Assert.Same(car, Find("carCam").GetComponent<RCC_Camera>().playerCar);
        gpm.exitCarCheck();
        // Exiting fades the camera out right away and only swaps control back after about a
        // second, so the checks run after 1.1 seconds.
        Assert.Equal(1f, iTween.cameraFadeAmount);
        Engine.Run(1.1f);
        Assert.True(Shown("mainCam") && Shown("player") && Shown("playerControls"));
        Assert.False(Shown("carCam") || Shown("exitCarBtn"));
        Assert.Null(gpm.player.transform.parent);
        Assert.False(car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal("Traffic", car.tag);
    }

    [Fact]
    public void EnteringTheLevelCarAdvancesTheMission()
    {
        GamePlayManager gpm = Play(2);
        Find("gtaCar").SetActive(true);
        Engine.Touch(gpm.player, Find("gtaCar"));
        gpm.enterCarCheck();
        Engine.Run(2.1f);
        Assert.Same(Find("gtaCar"), gpm.activeCar);
        // Entering the level's own car moves the objective to 2, reveals the next mission point
        // and clears the static enterCarCheck flag.
        Assert.Equal(2, gpm.objectiveCount);
        Assert.True(Shown("vinniePoint"));
        Assert.False(GameConstants.enterCarCheck);
    }

    [Fact]
    public void StraightTrafficDrivesUntilEntered()
    {
        GamePlayManager gpm = Play(2);
        Transform car = Find("straightCar").transform;
        Engine.Run(1f);
        // The car moves along z on its own, reaching about 40 after one second; once it is entered
        // it stays in place.
        Assert.InRange(car.position.z, 39.5f, 40.5f);
        Engine.Touch(gpm.player, car.gameObject);
        gpm.enterCarCheck();
        Engine.Run(2.1f);
        float z = car.position.z;
        Engine.Run(1f);
        Assert.Equal(z, car.position.z);
    }

    [Fact]
    public void HittingCiviliansRaisesTheWantedLevelAndPoliceFollowIt()
    {
        GamePlayManager gpm = PlayInCar("trafficCar");
        Engine.Collide(Find("trafficCar"), Find("human1"));
        // One civilian death is not enough for a star; the second raises the count to 2, and the
        // star shows after a frame has run.
        Assert.False(Shown("star1"));
        Engine.Collide(Find("trafficCar"), Find("human2"));
        Engine.Run(0);
        Assert.Equal(2, GameConstants.civilianDeadCount);
        Assert.True(Shown("star1"));
        Assert.False(Find("human1"));
        Assert.True(gpm.civilianDeathSound.isPlaying);
        gpm.exitCar();
        Engine.Run(0.1f);
        // Leaving the car while wanted spawns one police car; a third civilian death still gives
        // one star, so the count stays at one.
        Assert.Single(gpm.policeParentObj.transform.Cast<Transform>());
        gpm.enterCar();
        Engine.Collide(Find("trafficCar"), Find("human3"));
        gpm.exitCar();
        Engine.Run(0.1f);
        Assert.Equal(1, GameConstants.starCount);
        Assert.Single(gpm.policeParentObj.transform.Cast<Transform>());
        // handleCarProblem(false) adds a second police car, and coolDown removes every police car
        // and resets the stars to zero.
        gpm.handleCarProblem(false);
        Engine.Run(0.1f);
        Assert.Equal(2, gpm.policeParentObj.transform.Cast<Transform>().Count());
        gpm.coolDown();
        Engine.Run(0.1f);
        Assert.Empty(gpm.policeParentObj.transform.Cast<Transform>());
        Assert.False(Shown("star1"));
        Assert.Equal(0, GameConstants.starCount);
    }

    [Theory]
    [InlineData(2, 0, 1, 1, 0)]
    [InlineData(0, 3, 2, 2, 0)]
    [InlineData(8, 0, 3, 2, 1)]
    [InlineData(0, 10, 4, 3, 1)]
    [InlineData(20, 0, 5, 3, 2)]
    public void StarsAndPoliceLimitsFollowTheDeaths(int civilians, int police, int stars, int policeCars, int swatCars)
    {
        GamePlayManager gpm = Play(2);
        GameConstants.civilianDeadCount = civilians;
        GameConstants.policeDeadCount = police;
        gpm.handleStars();
        Assert.Equal(stars, GameConstants.starCount);
        Assert.Equal(stars, gpm.stars.Count(s => s.activeSelf));
        Assert.True(gpm.stars[stars - 1].activeSelf);
        Assert.Equal(policeCars, GameConstants.policeCarMax);
        Assert.Equal(swatCars, GameConstants.swatCarMax);
    }

    [Fact]
    public void TrafficStopsForThePlayerAndResumesFiveSecondsAfter()
    {
        GamePlayManager gpm = Play(2);
        GameObject car = Find("trafficCar");
        Engine.Touch(gpm.player, car);
        // Contact with the player stops the car on its spline and turns off the child
        // AutoMoveAndRotate.
        Assert.True(car.GetComponent<Traffic>().isStopped && car.GetComponent<splineMove>().paused);
        Assert.False(car.GetComponentInChildren<AutoMoveAndRotate>().enabled);
        Assert.True(Shown("enterCarBtn"));
        Engine.Part(gpm.player, car);
        Assert.False(Shown("enterCarBtn"));
        // The stop lasts five seconds after contact ends, so the car is still stopped at 4.9
        // seconds and moving again by 5.1.
        Engine.Run(4.9f);
        Assert.True(car.GetComponent<Traffic>().isStopped);
        Engine.Run(0.2f);
        Assert.False(car.GetComponent<Traffic>().isStopped || car.GetComponent<splineMove>().paused);
        Assert.True(car.GetComponentInChildren<AutoMoveAndRotate>().enabled);
    }

    [Fact]
    public void QueuedTrafficResumesOnlyWhenTheCarAheadMovesAndHelpCarsStay()
    {
        GamePlayManager gpm = Play(2);
        GameObject ahead = Find("trafficCar"), behind = Find("trafficCar2"), help = Find("helpCar");
        Engine.Touch(gpm.player, ahead);
        Engine.Touch(behind, ahead);
        Assert.True(behind.GetComponent<Traffic>().isStopped);
        Engine.Part(behind, ahead);
        Engine.Run(3.1f);
        // A car that stopped behind another stays stopped after parting while the car ahead is
        // still stopped.
        Assert.True(behind.GetComponent<Traffic>().isStopped);
        Engine.Touch(behind, ahead);
        Engine.Part(gpm.player, ahead);
        Engine.Run(5.1f);
        Assert.False(ahead.GetComponent<Traffic>().isStopped);
        Engine.Part(behind, ahead);
        // Once the car ahead moves on and the rear car parts from it, the rear car waits about
        // three seconds, still stopped at 2.9 and free by 3.1.
        Engine.Run(2.9f);
        Assert.True(behind.GetComponent<Traffic>().isStopped);
        Engine.Run(0.2f);
        Assert.False(behind.GetComponent<Traffic>().isStopped);

        Engine.Touch(gpm.player, help);
        Engine.Part(gpm.player, help);
        // The help car does not resume even after six seconds without contact.
        Engine.Run(6f);
        Assert.True(help.GetComponent<Traffic>().isStopped);
    }

    [Fact]
    public void TheGarbageRunCompletesLevelOne()
    {
        GamePlayManager gpm = Play(1);
        GarbageTruck truck = Find("garbageTruck").GetComponent<GarbageTruck>();
        // The pick-up sets isPick and hangs the trash can on the hooks; the drop follows at 7
        // seconds, the fade at 14.1 and the return to the main camera at 15.4, where the can is
        // back on the truck and hidden.
        truck.pickUpGarbage();
        Assert.True(truck.GetComponent<Animator>().GetBool("isPick"));
        Assert.Same(truck.hooks.transform, truck.trashCan.transform.parent);
        Engine.Run(7f);
        Assert.True(truck.GetComponent<Animator>().GetBool("isDrop"));
        Engine.Run(7.1f);
        Assert.Equal(1f, iTween.cameraFadeAmount);
        Engine.Run(1.3f);
        Assert.Same(truck.transform, truck.trashCan.transform.parent);
        Assert.False(Shown("trashCan") || Shown("garbage"));
        Assert.True(Shown("mainCam") && Shown("HUD"));
        // The level-complete panel appears only after another 1.5 seconds, not together with the
        // camera return.
        Assert.False(Shown("levelCompletePanel"));
        Engine.Run(1.5f);
        Assert.True(Shown("levelCompletePanel"));
    }

    [Fact]
    public void TheGarbageRunRevealsTheNextStopFromLevelFourAndDoesNothingInLevelTwo()
    {
        Play(2);
        Find("garbageTruck").GetComponent<GarbageTruck>().returnToGame();
        Engine.Run(2f);
        // Level 2 ignores returnToGame; in level 4 the first call reveals the next destination and
        // the second completes the level.
        Assert.False(Shown("nextDestination") || Shown("levelCompletePanel"));

        Play(4);
        GarbageTruck truck = Find("garbageTruck").GetComponent<GarbageTruck>();
        truck.returnToGame();
        Engine.Run(2f);
        Assert.True(Shown("nextDestination"));
        Assert.False(Shown("levelCompletePanel"));
        truck.returnToGame();
        Engine.Run(2f);
        Assert.True(Shown("levelCompletePanel"));
    }

    [Fact]
    public void TheGarbageTruckLosesTimeToEnemiesAndTheCivilianWalksBack()
    {
        GamePlayManager gpm = Play(2);
        GameObject truck = Find("garbageTruck");
        float before = gpm.time.timeLeft;
        Engine.Collide(truck, Find("enemy1"));
        // Each hit from an enemy takes 3 seconds off the mission timer.
        Assert.Equal(before - 3, gpm.time.timeLeft);
        truck.GetComponent<GarbageTruck>().CivilianReturn();
        Assert.True(Find("civilian").GetComponent<Animator>().GetBool("isWalking"));
        Engine.Run(3f);
        // The civilian walks back to about z=5 within three seconds and is hidden once about five
        // seconds have passed.
        Assert.InRange(Find("civilian").transform.position.z, 4.5f, 5.5f);
        Engine.Run(2.1f);
        Assert.False(Shown("civilian"));
        truck.GetComponent<GarbageTruck>().Fail();
        Assert.True(Shown("levelFailPanel"));
    }

    [Fact]
    public void AGrenadeThrowResetsAndItsBlastHurtsAndAlertsNearbyEnemies()
    {
        GamePlayManager gpm = Play(2);
        gpm.throwGrenade();
        Assert.True(gpm.player.GetComponent<Animator>().GetBool("isThrow"));
        Engine.Run(0.3f);
        // A second throw during the throw animation sets grenadeCheck; both flags are cleared 0.6
        // seconds after the first throw.
        gpm.throwGrenade();
        Assert.True(GameConstants.grenadeCheck);
        Engine.Run(0.3f);
        Assert.False(GameConstants.grenadeCheck || gpm.player.GetComponent<Animator>().GetBool("isThrow"));

        GameObject grenade = Scenes.Spawn("grenade", "enemy1");
        // The grenade goes off between 2.9 and 3.1 seconds; each enemy in the blast drops from 100
        // to 66 health and notices the player, while enemy4 is out of range and keeps 100.
        Engine.Run(2.9f);
        Assert.Equal(100, Find("enemy2").GetComponent<EnemyAI>().health);
        Engine.Run(0.2f);
        Assert.False(grenade);
        Assert.True(GameObject.Find("explosion(Clone)"));
        foreach (string name in new[] { "enemy1", "enemy2", "enemy3" })
        {
            EnemyAI enemy = Find(name).GetComponent<EnemyAI>();
            Assert.Equal(66, enemy.health);
            Assert.True(enemy.playerDetected && enemy.GetComponent<Animator>().GetBool("playerDetected"));
        }
        Assert.Equal(100, Find("enemy4").GetComponent<EnemyAI>().health);
        Engine.Run(2f);
        Assert.False(GameObject.Find("explosion(Clone)"));
    }

    [Fact]
    public void TheMissileChasesTheNearestTargetInRangeAndDestroysIt()
    {
        Play(2);
        GameObject missile = Scenes.Spawn("missile", "launcher");
        Engine.Run(0);
        // The missile locks onto target1 on its first frame and within 0.06 seconds faces mostly
        // along +x, passing x = 200.
        Assert.Same(Find("target1").transform, missile.GetComponent<HomingMissile>().target);
        Engine.Run(0.06f);
        Assert.True(missile.transform.forward.x > 0.5f);
        Assert.True(missile.transform.position.x > 200f);
        Engine.Collide(missile, Find("target1"));
        Engine.Run(0);
        Assert.False(Find("target1"));
        Assert.Equal(1, GameConstants.enemyDeadCount);
        GameObject blast = GameObject.Find("missileExplosion");
        // The explosion is left at the top of the scene with its sound playing and the missile's
        // smoke emission is set to 0; both objects are destroyed within five seconds.
        Assert.Null(blast.transform.parent);
        Assert.True(blast.GetComponentInChildren<AudioSource>().isPlaying);
        Assert.Equal(0f, missile.GetComponent<HomingMissile>().SmokePrefab.emissionRate);
        Engine.Run(5f);
        Assert.False(missile);
        Assert.False(blast);
    }

    [Fact]
    public void WithoutATargetInRangeTheMissileFliesOnAndIsRemovedAndAWallStopsIt()
    {
        Play(2);
        GameObject missile = Scenes.Spawn("missile", "wall");
        missile.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        Engine.Run(9.9f);
        // With nothing in range the missile targets itself and keeps flying straight, and is
        // removed between 9.9 and 10.1 seconds.
        Assert.Same(missile.transform, missile.GetComponent<HomingMissile>().target);
        Assert.True(missile.transform.forward.x > 0.99f);
        Assert.True(missile);
        Engine.Run(0.2f);
        Assert.False(missile);

        missile = Scenes.Spawn("missile", "wall");
        Engine.Run(0);
        // Hitting the wall still makes an explosion but adds no enemy kill.
        Engine.Collide(missile, Find("wall"));
        Assert.True(GameObject.Find("missileExplosion"));
        Assert.Equal(0, GameConstants.enemyDeadCount);
    }

    [Fact]
    public void TheMeshBurstsIntoOneFragmentPerTriangle()
    {
        Play(2);
        GameObject mesh = Scenes.Spawn("mesh", "launcher");
        Engine.Run(0);
        GameObject[] fragments = Physics.OverlapSphere(mesh.transform.position, 2).Select(c => c.gameObject)
            .Where(o => o.name.StartsWith("Triangle")).ToArray();
        // One fragment is made per triangle, each with 3 vertices, and each keeps the material of
        // its submesh; the source mesh is hidden and its collider turned off but the object itself
        // stays.
        Assert.Equal(new[] { "red", "red", "blue" }, fragments.Select(f => f.GetComponent<MeshRenderer>().material.name));
        Assert.All(fragments, f => Assert.Equal(3, f.GetComponent<MeshFilter>().mesh.vertices.Length));
        Assert.False(mesh.GetComponent<MeshRenderer>().enabled || mesh.GetComponent<Collider>().enabled);
        Assert.True(mesh);
    }

    [Fact]
    public void TheRightHandReachesForTheTarget()
    {
        GamePlayManager gpm = Play(2);
        Animator animator = gpm.player.GetComponent<Animator>();
        // The right hand's IK goal is the ikTarget position at full weight.
        Assert.Equal(Find("ikTarget").transform.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
    }

    [Fact]
    public void EnemyHitsHideHealthIconsFromTheTopAndTheFifthEndsTheGame()
    {
        GamePlayManager gpm = Play(2);
        // A crate hitting the player does no damage; each enemy hit hides the top health icon and
        // lowers the bar, so two hits leave 60.
        Engine.Collide(Find("crate1"), gpm.player);
        Assert.True(Shown("health5"));
        Engine.Collide(Find("enemy1"), gpm.player);
        Engine.Collide(Find("enemy1"), gpm.player);
        Assert.False(Shown("health5") || Shown("health4"));
        Assert.True(Shown("health3"));
        Assert.Equal(60f, gpm.health.value);
        for (int i = 0; i < 3; i++) Engine.Collide(Find("enemy1"), gpm.player);
        Assert.False(Shown("health1"));
        // After the fifth hit the fail panel shows once a tenth of a second has run.
        Engine.Run(0.1f);
        Assert.True(Shown("levelFailPanel"));
    }

    [Fact]
    public void ThePushMakesNearbyBodiesDynamicAndMovesThemAway()
    {
        GamePlayManager gpm = Play(2);
        // The push turns nearby bodies from kinematic to dynamic and pushes crate1 away along +x,
        // while the player's own body stays still.
        gpm.forceEffect(gpm.gameObject);
        Rigidbody crate = Find("crate1").GetComponent<Rigidbody>();
        Assert.False(crate.isKinematic);
        Assert.True(crate.velocity.x > 0);
        Assert.False(Find("crate2").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Vector3.zero, gpm.player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void TheCameraPresetSetsDistanceAndHeight()
    {
        GamePlayManager gpm = Play(2);
        gpm.lm.changeControls();
        RCC_Camera camera = gpm.mainCam.GetComponent<RCC_Camera>();
        Assert.Equal(8.1f, camera.TPSDistance);
        Assert.Equal(5.5f, camera.TPSHeight);
    }
}
