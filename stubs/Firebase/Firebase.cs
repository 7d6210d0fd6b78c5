// Stand-in for the Firebase SDK: dependencies always available, one app instance.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public class FirebaseApp
    {
        private static FirebaseApp instance;

        public static FirebaseApp DefaultInstance
        {
            get
            {
                // Read from the continuation's thread, so it logs nothing.
                if (instance == null)
                {
                    instance = new FirebaseApp();
                }
                return instance;
            }
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            Debug.Log("Firebase: dependencies checked");
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
