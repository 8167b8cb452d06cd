using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// The host's part of Unity: builds the prefabs that the game data names (the art is blank) and the
/// battle scene. The tests build their scenes with it too.
/// </summary>
public static class BattleScene
{
    public static readonly string[] CharacterPaths = { "Characters/Knight", "Characters/Archer", "Characters/Brute", "Characters/Healer", "Characters/Lancer" };
    public static readonly string[] ProjectilePaths = { "Projectiles/Arrow", "Projectiles/Spear" };
    public const float GroundTop = -1.78f;

    /// <summary>Lengths of the placeholder skeleton's animations, in seconds.</summary>
    private static readonly string[] AnimationNames = { "IDLE", "WALK", "JUMP", "DAMAGE", "BLASTUP", "ATTACK", "SKILL" };
    private static readonly float[] AnimationLengths = { 1f, 1f, 0.5f, 0.4f, 0.6f, 0.5f, 0.8f };

    /// <summary>Builds the prefabs, then the scene: camera, ground, the framework (which loads the
    /// game data from the persistent data path) and the character loader.</summary>
    public static CharacterLoader Create(string persistentDataPath)
    {
        Host.PersistentDataPath = persistentDataPath;
        BuildPrefabs();
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraMove>();
        GameObject ground = new GameObject("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.position = new Vector3(0f, GroundTop - 0.5f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
        new GameObject("ZendaRaFramework").AddComponent<ZendaRaFramework>();
        return new GameObject("CharacterLoader").AddComponent<CharacterLoader>();
    }

    public static void BuildPrefabs()
    {
        SkeletonDataAsset skeleton = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        for (int i = 0; i < AnimationNames.Length; i++)
            skeleton.GetSkeletonData(true).Animations.Add(new Spine.Animation(AnimationNames[i], AnimationLengths[i]));
        foreach (string path in CharacterPaths)
            BuildCharacter(path, skeleton);
        foreach (string path in ProjectilePaths)
        {
            GameObject projectile = Host.NewPrefab(path);
            projectile.AddComponent<Rigidbody2D>();
            projectile.AddComponent<MeshRenderer>();
        }
        foreach (ParticleType type in System.Enum.GetValues(typeof(ParticleType)))
            Host.NewPrefab("Effects/" + type);
    }

    /// <summary>Root with the character, its movements and health bar; child 0 the hurt box;
    /// child 1 the model with its skeleton, and the bar below it.</summary>
    private static void BuildCharacter(string path, SkeletonDataAsset skeleton)
    {
        GameObject root = Host.NewPrefab(path);
        Character character = root.AddComponent<Character>();
        character.characterCanFall = true;
        character.groundedLookAhead = 0.05f;
        character.feetWidth = 0.2f;
        character.geometryLayerMask = 1 << LayerMask.NameToLayer("Ground");
        character.detectSideCollisions = true;
        character.sideWidth = 0.3f;
        character.sideHeight = 0.5f;
        character.defaultAnimationState = ZendaRa.StrategyGameKit.AnimationState.IDLE;
        root.AddComponent<GroundMovement>();
        AirMovement air = root.AddComponent<AirMovement>();
        air.speed = 1.5f;
        air.jumpHeight = 1f;
        root.AddComponent<BlastUpMovement>();
        root.AddComponent<DamageMovement>();
        root.AddComponent<DeathMovement>();
        root.AddComponent<Attacks>();
        BloodPanel bloodPanel = root.AddComponent<BloodPanel>();

        BoxCollider2D hurtCollider = Child(root, "HurtBox").AddComponent<BoxCollider2D>();
        hurtCollider.offset = new Vector2(0f, 0.4f);
        hurtCollider.size = new Vector2(0.6f, 1f);
        hurtCollider.gameObject.AddComponent<CharacterHurtBox>();

        GameObject model = Child(root, "Model");
        model.AddComponent<MeshRenderer>();
        model.AddComponent<SkeletonAnimation>().skeletonDataAsset = skeleton;
        model.AddComponent<AnimationBridge>();
        model.AddComponent<UnitySpriteDirectionFacer>();
        GameObject bar = Child(model, "BloodBar");
        bar.transform.localPosition = new Vector3(0f, 1.2f, 0f);
        bloodPanel.barRenderer = bar.AddComponent<MeshRenderer>();
        bloodPanel.fill = Child(bar, "Fill").AddComponent<Image>();
    }

    /// <summary>A child made under the parent first, so that a template's child stays a template.</summary>
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
