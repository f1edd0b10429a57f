/*
 * Names particle effects and loads them. getParticle turns a status effect name or an attribute
 * effect name into a new instance of its prefab from Resources. The name constants also serve as
 * the switch labels, so callers pass one of these constants; a name with no case logs and returns
 * null.
 */
using UnityEngine;

/// <summary>
/// 粒子包含的路径与其效果，基本信息
/// </summary>
namespace ParticleOperation
{
    public static class ParticlePathOperation
    {
        #region ParticlePath
        /// <summary>
        /// 粒子路径
        /// </summary>
        public const string ParticlePath = "Particle/";
        public const string ExplosionPath = "Explotion/";
        public const string CastingPath = "Casting/";
        public const string FlyingPath = "Flying/";
        public const string StatusPath = "Status/";
        #endregion

        #region StatusPath
        public const string CriticleExplosion = "CriticleExplosion";
        public const string ResistExplosion = "";
        #endregion

        #region AttackExplosion
        public const string FireAttack = "FireAttack";
        public const string WaterAttack = "WaterAttack";
        public const string WindAttack = "WindAttack";
        public const string EarthAttack = "EarthAttack";
        public const string DarkAttack = "DarkAttack";
        public const string LightAttack = "LightAttack";
        #endregion

        /// <summary>
        /// Each call loads the prefab and instantiates a new object in the scene, so each call
        /// yields its own instance, which the caller is left to destroy.
        /// </summary>
        public static GameObject getParticle(string path)
        {
            GameObject temp;
            // C# switch labels must be compile-time constants, which is why the names are const;
            // matching is exact and case-sensitive.
            switch (path)
            {
                case CriticleExplosion:
                    temp = Resources.Load("Particle/Formal/Status/CriticleExplosion") as GameObject;
                    return Object.Instantiate(temp);
                case ResistExplosion:
                    temp = Resources.Load("Particle/Formal/Status/ResistExplosion") as GameObject;
                    return Object.Instantiate(temp);
                // The six attribute explosions are the same prefabs that
                // SkillPathOperation.NormalAttackBehavior assigns for normal attacks.
                case FireAttack:
                    temp = Resources.Load("Particle/Formal/Explosion/Attribution/FireAttack") as GameObject;
                    return Object.Instantiate(temp);
                case WaterAttack:
                    temp = Resources.Load("Particle/Formal/Explosion/Attribution/WaterAttack") as GameObject;
                    return Object.Instantiate(temp);
                case WindAttack:
                    temp = Resources.Load("Particle/Formal/Explosion/Attribution/WindAttack") as GameObject;
                    return Object.Instantiate(temp);
                case EarthAttack:
                    temp = Resources.Load("Particle/Formal/Explosion/Attribution/EarthAttack") as GameObject;
                    return Object.Instantiate(temp);
                case DarkAttack:
                    temp = Resources.Load("Particle/Formal/Explosion/Attribution/DarkAttack") as GameObject;
                    return Object.Instantiate(temp);
                case LightAttack:
                    temp = Resources.Load("Particle/Formal/Explosion/Attribution/LightAttack") as GameObject;
                    return Object.Instantiate(temp);
            }
            Debug.Log("No Path");
            return null;
        }
    }
}
