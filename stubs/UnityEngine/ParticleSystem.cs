// Stand-in for Unity 4's UnityEngine.ParticleSystem: no particles; a played effect runs for one second of game time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private const float Duration = 1f;
        private float playedTime = -1f;

        public bool isPlaying
        {
            get { return playedTime >= 0f; }
        }

        public void Play()
        {
            playedTime = 0f;
        }

        internal override void EngineUpdate()
        {
            if (playedTime < 0f)
                return;
            playedTime += Time.deltaTime;
            if (playedTime >= Duration)
                playedTime = -1f;
        }
    }
}
