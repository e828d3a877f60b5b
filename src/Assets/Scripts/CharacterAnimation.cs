/*
 * Relays animation events from the animated object to the Character on characterObject; Unity
 * calls these methods by name, and skill events are matched against a Zombie's skills by id.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {
    public GameObject characterObject;
    
    private Character _character; // 缓存
    
    // Use this for initialization
    void Start() {
        this._character = characterObject.GetComponent<Character>();
        if (this._character == null) {
            // Fails early in Start so that a wrong reference shows up before the first animation
            // event.
            throw new MissingReferenceException("characterObject");
        }
    }
    
    void OnDead() {
        this._character.OnDead();
    }

    void OnAttack() {
        this._character.OnAttack();
    }

    void OnSkillTakeEffect(string skillId)
    {
        if (this._character is Zombie) {
            Zombie zombie = this._character as Zombie;
            // Every skill whose id matches is triggered, not just the first; non-Zombie characters
            // ignore the event.
            foreach (ZombieSkill skill in zombie.skills) {
                if (skill.id.Equals(skillId)) {
                    skill.TakeEffects();
                }
            }
        }
    }

    void OnSkillFinishCasting(string skillId)
    {
        if (this._character is Zombie) {
            Zombie zombie = this._character as Zombie;
            foreach (ZombieSkill skill in zombie.skills) {
                if (skill.id.Equals(skillId)) {
                    skill.OnFinishCasting();
                }
            }
        }
    }
}
