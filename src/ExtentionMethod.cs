/*
 * Extension helpers. RegisterAllOfState builds one instance of each of fourteen combat states for
 * an FSM controller, initializes each from the controller's Animation and, for most of them, its
 * transform, the isPlayer flag and a shared curve set, then registers each one. SetActiveApart
 * switches on a whole hierarchy and then switches off chosen children.
 */
using UnityEngine;

public static class ExtentionMethod
{
    public static void RegisterAllOfState(this FSMController fsmController,bool isPlayer)
    {
        // Loads the AnimationCurve prefab asset on every call without instantiating it. Its
        // AnimationCurvesManager is shared by every state built here that takes curves.
        AnimationCurvesManager animaCurver = ResourcesManager.LoadPrefab("AnimationCurve").GetComponent<AnimationCurvesManager>();

        // Idle and LightAttack receive only the Animation, and Block receives the Animation and a
        // collider. The rest also get the transform, isPlayer and the curves.
        IdleState idleState = new IdleState();
        idleState.InitiateData(fsmController.animation);
        fsmController.RegisterState(idleState);

        MoveFowardState moveFowardState = new MoveFowardState();
        moveFowardState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(moveFowardState);

        MoveBackState moveBackState = new MoveBackState();
        moveBackState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(moveBackState);

        AttackState_1 attackState_1 = new AttackState_1();
        attackState_1.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(attackState_1);

        SkillState_1 skillState_1 = new SkillState_1();
        skillState_1.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(skillState_1);

        BlockState blockState = new BlockState();
        // Block and Block_Reactive need a child named DefenceTrigger with a BoxCollider. If that
        // child is missing, Find returns null and the GetComponent call throws.
        blockState.InitiateData(fsmController.animation, fsmController.transform.Find("DefenceTrigger").GetComponent<BoxCollider>());
        fsmController.RegisterState(blockState);

        JumpBackState jumpBackState = new JumpBackState();
        jumpBackState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(jumpBackState);

        RetreatState retreatState = new RetreatState();
        retreatState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(retreatState);

        Block_ReactiveState block_reactive = new Block_ReactiveState();
        block_reactive.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver, fsmController.transform.Find("DefenceTrigger").GetComponent<BoxCollider>());
        fsmController.RegisterState(block_reactive);

        AttackTwiceState attackTwiceState = new AttackTwiceState();
        attackTwiceState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(attackTwiceState);

        BrokenAttackState brokeAttackState = new BrokenAttackState();
        brokeAttackState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(brokeAttackState);

        AttackTwiceSlowState attackTwiceSlowState = new AttackTwiceSlowState();
        attackTwiceSlowState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(attackTwiceSlowState);

        Evade_ReactiveState evade_reactiveState = new Evade_ReactiveState();
        evade_reactiveState.InitiateData(fsmController.animation, fsmController.transform, isPlayer, animaCurver);
        fsmController.RegisterState(evade_reactiveState);

        LightAttackState lightAttackState = new LightAttackState();
        lightAttackState.InitiateData(fsmController.animation);
        fsmController.RegisterState(lightAttackState);
    }

    /// <summary>
    /// Activates everything first, then deactivates each named child; a slash path reaches deeper
    /// children. Names that Find cannot resolve are skipped.
    /// </summary>
    public static void SetActiveApart(this GameObject gameobject, string[] names)
    {
        gameobject.SetActiveRecursively(true);
        for (int i = 0; i < names.Length; i++)
        {
            Transform trans = gameobject.transform.Find(names[i]);
            if (trans != null)
                trans.gameObject.SetActiveRecursively(false);
        }

    }
}
