/*
 * Exercises the combat scripts inside the stub engine. Each test calls Arena first, which resets
 * EngineLoop and builds the camera rig, the UI health slider and the player. It then adds enemies
 * with MakeEnemy, advances time with EngineLoop.Run or Step, and asserts on states, health,
 * positions and drawn gizmos. The fields player, lockOn and cam are set inside Arena's build
 * callback and are read by Swing and by the tests. Input comes from CrossPlatformInputManager
 * button calls. A button such as the enemy's lock button is pressed directly through Button.Press.
 */
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// No scene of the game holds the combat kit, so these tests build the few objects that each job
// needs, as a scene would hold them. Layers: 8 player, 9 enemies, 10 obstacles.
public class CombatTests
{
    Player player;
    CameraLockOn lockOn;
    GameObject cam;

    /// <summary>
    /// SetParent comes first so the z offset is local to the parent: Child(HandSword, "Tip", 1)
    /// with the player at the origin facing +z puts Tip at (0, 0, 1). The active flag is set last,
    /// so an inactive child is still created and parented.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(0, 0, z);
        go.SetActive(active);
        return go;
    }

    // The camera rig, the UI and the player at the origin facing +z.
    void Arena(Vector3 at)
    {
        EngineLoop.Reset();
        // CanAttack is static and outlives a test; a test that ends after an enemy attacked leaves
        // it false, so every arena sets it back.
        Enemy.CanAttack = true;
        EngineLoop.Build(() =>
        {
            cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            // The camera starts 4 units behind and 0.5 above the player.
            cam.transform.position = at + new Vector3(0, 0.5f, -4);
            cam.AddComponent<FreeLookCam>();
            lockOn = cam.AddComponent<CameraLockOn>();
            lockOn.viewRadius = 20;
            lockOn.viewAngle = 90;
            // 1 << 9 is 512, the enemy layer, and 1 << 10 is 1024, the obstacle layer.
            lockOn.targetMask = 1 << 9;
            lockOn.obstacleMask = 1 << 10;
            new GameObject("UI").AddComponent<UIManager>().Healthbar = new GameObject("Health").AddComponent<Slider>();

            GameObject go = new GameObject("Player") { tag = "Player", layer = 8 };
            go.transform.position = at;
            go.AddComponent<CapsuleCollider>();
            Animator anim = go.AddComponent<Animator>();
            // Only the player's Attack behaviour takes its origin from the weapon; enemies keep
            // the default.
            anim.AddBehaviour("Attack", new Attack { attackOrigin = Attack.AttackOrigin.Weapon });
            anim.AddBehaviour("Damage", new DamageCoolDown());
            go.AddComponent<ThirdPersonMovementController>();
            go.AddComponent<Controller>();
            player = go.AddComponent<Player>();
            player.EnemyLayers = 1 << 9;
            player.ArcherEnemy = 1 << 9;
            // The aim IK starts off; ArcherModeAimsZoomsAndLaunchesTheArrow checks that archer
            // mode turns it on and back off.
            Child(go, "Aim").AddComponent<AimIK>().enabled = false;
            player.HandSword = Child(go, "HandSword");
            Weapons sword = player.HandSword.AddComponent<Weapons>();
            // The sword's origin point sits one unit ahead of the hand.
            sword.weoponOriginPoint = Child(player.HandSword, "Tip", 1).transform;
            player.HandBow = Child(go, "HandBow");
            player.ShowSword = Child(go, "ShowSword");
            player.ShowBow = Child(go, "ShowBow");
            // The shown arrow sits 0.5 ahead; the launched arrow must start at this position.
            player.ShowArrow = Child(go, "ShowArrow", 0.5f);
            player.AimPoint = new GameObject("AimPoint").transform;
            // The prefab's clones are found later by the name "Arrow(Clone)".
            player.ArrowPrefab = EngineLoop.Prefab(new GameObject("Arrow")).AddComponent<Rigidbody>();
        });
    }

    /// <summary>
    /// The enemy is assigned inside the build callback. The method therefore returns null unless
    /// EngineLoop.Build runs that callback before returning.
    /// </summary>
    static Enemy MakeEnemy(Vector3 at, params Vector3[] route)
    {
        Enemy enemy = null;
        EngineLoop.Build(() =>
        {
            GameObject go = new GameObject("Orc") { layer = 9 };
            go.transform.position = at;
            go.AddComponent<CapsuleCollider>();
            Animator anim = go.AddComponent<Animator>();
            anim.AddBehaviour("Attack", new Attack());
            anim.AddBehaviour("Damage", new DamageCoolDown());
            enemy = go.AddComponent<Enemy>();
            enemy.viewRadius = 10;
            enemy.viewAngle = 90;
            enemy.targetMask = 1 << 8;
            enemy.obstacleMask = 1 << 10;
            enemy.EnemyLayers = 1 << 8;
            enemy.patrollIdleStateTime = 1;
            enemy.ChasingTime = 1;
            // The agent is read, not added, so it must already exist once Enemy is added.
            go.GetComponent<NavMeshAgent>().stoppingDistance = 1;
            // Child order matters: RightHand is child 0 and HealthBar child 1.
            // SwingsHitInTheirWindowOncePerCooldownAndKill reaches the health slider by
            // GetChild(1), so adding a child before it breaks that test.
            Child(go, "RightHand", 1);
            GameObject bar = Child(go, "HealthBar");
            bar.AddComponent<Slider>();
            bar.AddComponent<FaceToCamera>();
            Child(go, "Lock").AddComponent<Button>();
            // With no route, no WayPointGenerator child is made; the second half of the patrol
            // test relies on that.
            if (route.Length > 0)
            {
                WayPointGenerator points = Child(go, "Route").AddComponent<WayPointGenerator>();
                foreach (Vector3 p in route)
                {
                    GameObject point = Child(points.gameObject, "Point");
                    point.transform.position = p;
                    points.waypoints.Add(point.transform);
                }
            }
        });
        return enemy;
    }

    // Stands before the enemy, which patrols meanwhile, and presses the attack button.
    void Swing(Enemy enemy)
    {
        // The player stands 1.5 units on the -z side of the enemy; with the enemy at (0, 0, 1.5),
        // that is the origin.
        player.transform.position = enemy.transform.position - new Vector3(0, 0, 1.5f);
        CrossPlatformInputManager.SetButtonDown("Attack");
    }

    [Fact]
    public void PatrolWalksTheWaypointsIdlingAtEachOrRandomPoints()
    {
        // The player at (50, 0, 50) is about 70.7 units from the enemy, far beyond its view radius
        // of 10, so nothing interrupts the patrol.
        Arena(new Vector3(50, 0, 50));
        Enemy enemy = MakeEnemy(Vector3.zero, new Vector3(0, 0, 4), new Vector3(4, 0, 4), new Vector3(4, 0, 0));
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
        EngineLoop.Run(3f);
        Assert.Equal("Orc Waypoints", enemy.Waypoints.name);
        Assert.Null(enemy.Waypoints.transform.parent);
        Assert.Equal(AI.CurrentStates.Patrolling, enemy.currentStates);
        Assert.Equal(0.5f, agent.speed);
        // This waits at most 100 × 0.2 = 20 seconds for the enemy to reach Idle.
        for (int i = 0; i < 100 && enemy.currentStates != AI.CurrentStates.Idle; i++)
        {
            EngineLoop.Run(0.2f);
        }
        Assert.Equal(0f, agent.speed);
        // Stopping distance 1 plus 0.01 slack is how close the first waypoint must be.
        Assert.True(Vector3.Distance(enemy.transform.position, new Vector3(0, 0, 4)) <= 1.01f);
        // 1.5 seconds outlasts patrollIdleStateTime of 1, so the enemy has moved on toward the
        // second waypoint.
        EngineLoop.Run(1.5f);
        Assert.Equal(AI.CurrentStates.Patrolling, enemy.currentStates);
        Assert.Equal(new Vector3(4, 0, 4), agent.destination);

        Arena(new Vector3(50, 0, 50));
        enemy = MakeEnemy(Vector3.zero);
        EngineLoop.Run(0.5f);
        Assert.Equal(AI.CurrentStates.Patrolling, enemy.currentStates);
        Assert.True(enemy.GetComponent<NavMeshAgent>().hasPath);
        // Without waypoints, the destination is a random point within patrollingRadius of the
        // enemy's start at the origin, on the ground plane.
        Assert.True(enemy.GetComponent<NavMeshAgent>().destination.magnitude <= enemy.patrollingRadius);
        Assert.Equal(0f, enemy.GetComponent<NavMeshAgent>().destination.y);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SightNeedsTheConeAndAClearLine()
    {
        // The enemy faces +z by default, so a player at z -3 is behind it and outside the cone.
        Arena(new Vector3(0, 0, -3));
        Enemy enemy = MakeEnemy(Vector3.zero);
        EngineLoop.Run(0.15f);
        Assert.Empty(enemy.visibleTargets);

        Arena(new Vector3(0, 0, 3));
        EngineLoop.Build(() =>
        {
            GameObject wall = new GameObject("Wall") { layer = 10 };
            // The unit wall box spans y 1.5 to 2.5 and z 1 to 2, between the enemy at the origin
            // and the player at z 3.
            wall.transform.position = new Vector3(0, 2, 1.5f);
            wall.AddComponent<BoxCollider>();
        });
        enemy = MakeEnemy(Vector3.zero);
        EngineLoop.Run(0.15f);
        Assert.Empty(enemy.visibleTargets);
        // An inactive object drops out of Physics.Colliders, so the next scan has a clear line.
        GameObject.Find("Wall").SetActive(false);
        EngineLoop.Run(0.1f);
        Assert.Contains(player.transform, enemy.visibleTargets);
    }

    [Fact]
    public void ASeenPlayerIsFoughtChasedAndLost()
    {
        Arena(new Vector3(0, 0, 3));
        Enemy enemy = MakeEnemy(Vector3.zero);
        EngineLoop.Run(0.15f);
        Assert.Contains(player.transform, enemy.visibleTargets);
        Assert.Equal(AI.CurrentStates.Battle, enemy.currentStates);
        Assert.Equal(player.transform.position, enemy.GetComponent<NavMeshAgent>().destination);
        // This steps until the enemy's attack clears the shared flag, giving up after 400 steps.
        for (int i = 0; i < 400 && Enemy.CanAttack; i++)
        {
            EngineLoop.Step();
        }
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack"));
        EngineLoop.Run(0.5f);
        // Each enemy hit costs 5 health: 95 after the first, 90 after the second.
        Assert.Equal(95f, player.Health);
        Assert.True(player.Damaged);
        EngineLoop.Run(1.4f);
        Assert.False(Enemy.CanAttack || player.Damaged);
        EngineLoop.Run(0.6f);
        Assert.Equal(90f, player.Health);

        // At 7 units the player is still inside the view radius of 10 but no longer fought, so the
        // enemy chases at speed 1, double the patrol speed of 0.5.
        player.transform.position = enemy.transform.position + new Vector3(0, 0, 7);
        EngineLoop.Run(0.25f);
        Assert.Equal(AI.CurrentStates.Chasing, enemy.currentStates);
        Assert.Equal(1f, enemy.GetComponent<NavMeshAgent>().speed);
        // The player is first parked at z 60 and then jumps to 80 for a single step. The
        // destination stays at (0, 0, 60), so the lost player is not followed to the new spot.
        player.transform.position = new Vector3(0, 0, 60);
        EngineLoop.Run(1.5f);
        player.transform.position = new Vector3(0, 0, 80);
        EngineLoop.Step();
        Assert.Empty(enemy.visibleTargets);
        Assert.Equal(new Vector3(0, 0, 60), enemy.GetComponent<NavMeshAgent>().destination);

        // Seen far off, then fought for longer than ChasingTime: running away loses it again.
        player.transform.position = enemy.transform.position + enemy.transform.forward * 7;
        EngineLoop.Run(0.25f);
        Assert.Equal(AI.CurrentStates.Chasing, enemy.currentStates);
        player.transform.position = enemy.transform.position + enemy.transform.forward * 3;
        EngineLoop.Run(1.5f);
        Assert.Equal(AI.CurrentStates.Battle, enemy.currentStates);
        player.transform.position = new Vector3(0, 0, 60);
        EngineLoop.Run(1.5f);
        player.transform.position = new Vector3(0, 0, 80);
        EngineLoop.Step();
        Assert.Equal(new Vector3(0, 0, 60), enemy.GetComponent<NavMeshAgent>().destination);

        // An enemy switched off in its cooldown leaves the others free to attack.
        player.transform.position = enemy.transform.position + enemy.transform.forward * 1.5f;
        for (int i = 0; i < 400 && Enemy.CanAttack; i++)
        {
            EngineLoop.Step();
        }
        enemy.gameObject.SetActive(false);
        // Disabling the attacking enemy must hand the shared flag back.
        Assert.True(Enemy.CanAttack);
    }

    [Fact]
    public void SwingsHitInTheirWindowOncePerCooldownAndKill()
    {
        Arena(Vector3.zero);
        Enemy enemy = MakeEnemy(new Vector3(0, 0, 1.5f));
        EngineLoop.Run(0.1f);
        // The player starts in sword mode: sword in hand, bow shown on the back.
        Assert.True(player.HandSword.activeSelf && player.ShowBow.activeSelf);
        Assert.False(player.HandBow.activeSelf || player.ShowSword.activeSelf);
        Swing(enemy);
        // The hit lands between 0.24 and 0.34 seconds after the press: health is still 100 at the
        // first check and 95 at the second.
        EngineLoop.Run(0.24f);
        Assert.Equal(100f, enemy.Health);
        EngineLoop.Run(0.1f);
        Assert.Equal(95f, enemy.Health);
        Slider bar = enemy.transform.GetChild(1).GetComponent<Slider>();
        // The bar eases toward the new health rather than jumping, so one more step must shrink
        // its gap to 95.
        float gap = System.Math.Abs(bar.value - 95);
        EngineLoop.Step();
        Assert.True(System.Math.Abs(bar.value - 95) < gap);
        Assert.InRange(enemy.GetComponent<Animator>().GetInteger("AutoDodge"), 0, 9);

        // A second swing inside the cooldown does no damage; after another second, a swing of 200
        // damage kills.
        Swing(enemy);
        EngineLoop.Run(0.5f);
        Assert.Equal(95f, enemy.Health);
        EngineLoop.Run(1f);
        player.attackDamageValue = 200;
        Swing(enemy);
        EngineLoop.Run(0.5f);
        Assert.True(enemy.isDead);
        Assert.Equal(AI.CurrentStates.Dead, enemy.currentStates);
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"));
    }

    [Fact]
    public void ArcherModeAimsZoomsAndLaunchesTheArrow()
    {
        Arena(Vector3.zero);
        Enemy enemy = MakeEnemy(new Vector3(0, 0, 6));
        EngineLoop.Run(0.1f);
        player.ArcherMode();
        Assert.True(player.HandBow.activeSelf && player.ShowSword.activeSelf && player.GetComponentInChildren<AimIK>().enabled);
        Assert.False(player.HandSword.activeSelf || player.ShowBow.activeSelf);
        Assert.True(player.Controller.ArcherMode);

        CrossPlatformInputManager.SetButtonDown("Fire");
        EngineLoop.Run(0.5f);
        Assert.True(player.GetComponent<Animator>().GetBool("Shoot"));
        // The capsule of radius 0.5 at z 6 has its box front at z 5.5, where the aim ray hits; the
        // 0.1 margin each side allows for that.
        Assert.InRange(player.AimPoint.position.z, enemy.transform.position.z - 0.6f, enemy.transform.position.z - 0.4f);
        EngineLoop.Run(2.5f);
        Assert.InRange(Camera.main.fieldOfView, player.CameraZoom, player.CameraZoom + 1);
        // The arrow is released only from the ArrowAim state, so the test forces that state before
        // lifting Fire.
        player.GetComponent<Animator>().Play("ArrowAim");
        CrossPlatformInputManager.SetButtonUp("Fire");
        EngineLoop.Step();
        Rigidbody arrow = GameObject.Find("Arrow(Clone)").GetComponent<Rigidbody>();
        Assert.True(arrow.velocity.z > 0);
        // The arrow spawns at ShowArrow, (0, 0, 0.5), and the shown arrow is hidden.
        Assert.Equal(player.ShowArrow.transform.position, arrow.transform.position);
        Assert.False(player.ShowArrow.activeSelf || player.GetComponent<Animator>().GetBool("Shoot"));

        player.ArcherMode();
        Assert.True(player.HandSword.activeSelf);
        Assert.False(player.GetComponentInChildren<AimIK>().enabled || player.Controller.ArcherMode);
    }

    [Fact]
    public void LockOnFocusesTheSeenEnemyAndReleases()
    {
        Arena(Vector3.zero);
        // With no enemy seen yet, turning battle mode on leaves the camera unfocused.
        lockOn.BattleModeOnAuto();
        Assert.False(cam.GetComponent<FreeLookCam>().focus);
        // At (3, 0, 6) the enemy is about 10.45 units from the camera at (0, 0.5, -4), inside the
        // view radius of 20.
        Enemy enemy = MakeEnemy(new Vector3(3, 0, 6));
        EngineLoop.Run(0.3f);
        Assert.Contains(enemy.transform, lockOn.visibleTargets);
        enemy.LockBtn.Press();
        EngineLoop.Step();
        FreeLookCam rig = cam.GetComponent<FreeLookCam>();
        Assert.True(rig.focus && rig.PlayerLock && player.Controller.BattleMode);
        Assert.Same(enemy.transform, rig.focusTarget);
        // After one step, the camera points straight at the locked enemy.
        Assert.Equal((enemy.transform.position - cam.transform.position).normalized, cam.transform.forward);

        lockOn.BattleModeOff();
        Assert.False(rig.focus || player.Controller.BattleMode);
        Assert.Null(rig.focusTarget);
        // Turning battle mode back on picks the same enemy again without pressing its button.
        lockOn.BattleModeOnAuto();
        Assert.Same(enemy.transform, rig.focusTarget);
        lockOn.BattleModeOff();
        player.ArcherMode();
        // In archer mode, the lock button does not focus the camera.
        enemy.LockBtn.Press();
        Assert.False(rig.focus);
    }

    [Fact]
    public void HealthBarsFaceTheCameraAndRoutesDrawInTheEditor()
    {
        Arena(new Vector3(50, 0, 50));
        // Turned 90 degrees about y, the camera's forward becomes +x.
        cam.transform.rotation = Quaternion.Euler(0, 90, 0);
        Enemy enemy = MakeEnemy(Vector3.zero, new Vector3(0, 0, 4), new Vector3(4, 0, 4), new Vector3(4, 0, 0));
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Equal(cam.transform.forward, enemy.GetComponentInChildren<FaceToCamera>().transform.forward);
        EngineLoop.DrawGizmos();
        // Each of the three waypoints is drawn as a sphere of radius 2.
        Assert.Equal(3, Gizmos.drawn.FindAll(d => d.shape == "Sphere" && d.radius == 2).Count);
        // Three waypoints give three lines because the route closes. The line from the last point
        // (4, 0, 0) back to the first (0, 0, 4) is the closing one.
        Assert.Equal(3, Gizmos.drawn.FindAll(d => d.shape == "Line").Count);
        Assert.Contains(Gizmos.drawn, d => d.shape == "Line" && d.from == new Vector3(4, 0, 0) && d.to == new Vector3(0, 0, 4));
    }
}
