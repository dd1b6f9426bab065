/*
 * Plays the serialized background music source once the singleton base class has finished its own
 * LateAwake step.
 */
namespace Assets
{
    using UnityEngine;

    class SoundManager : Scripts.UnitySingleton<SoundManager>
    {
        [SerializeField] AudioSource _backgroundMusic;

        protected override void LateAwake()
        {
            base.LateAwake();
            _backgroundMusic.Play();
        }
    }
}
