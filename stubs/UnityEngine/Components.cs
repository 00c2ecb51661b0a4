// Stand-in for the rest of Unity's components the scripts touch (Unity is not available here):
// particle systems, line and trail renderers keep their settings; a NavMeshAgent walks straight
// to its destination at its speed; SceneManager loads scenes as Application does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        public Color startColor = Color.white;
        public bool loop = true;
        public bool enableEmission = true;
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// Emits nothing, and isPlaying stays true until Stop even with loop off, where Unity stops
        /// after the duration.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public void SetVertexCount(int count) { while (points.Count < count) points.Add(Vector3.zero); if (points.Count > count) points.RemoveRange(count, points.Count - count); }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f;
        public void Clear() { }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped, updateRotation = true;
        bool hasPath;
        Vector3 target;

        public Vector3 destination { get { return target; } set { SetDestination(value); } }
        /// <summary>
        /// Always returns true; Unity's returns false when the request fails, as for an agent off
        /// the NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 p) { target = p; hasPath = true; return true; }
        public Vector3 velocity { get { return hasPath && !isStopped ? (target - transform.position).normalized * speed : Vector3.zero; } }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        void Update()
        {
            if (!hasPath || isStopped) return;
            var to = target - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= Mathf.Max(step, stoppingDistance)) { if (stoppingDistance <= 0) transform.position = target; hasPath = to.magnitude > stoppingDistance; return; }
            if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
            transform.position += to.normalized * step;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int index) { return Application.LoadLevelAsync(index); }
        public static AsyncOperation LoadSceneAsync(string name) { return Application.LoadLevelAsync(name); }
        public static void LoadScene(int index) { Application.LoadLevel(index); }
        public static void LoadScene(string name) { Application.LoadLevel(name); }
    }
}
