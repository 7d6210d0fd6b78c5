// Stand-in for the Firebase SDK: dependencies always available, one app instance.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        private static FirebaseApp instance;

        public static FirebaseApp DefaultInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FirebaseApp();
                    Debug.Log("Firebase: app ready");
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
