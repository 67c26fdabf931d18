/*
 * Lazily creates a helper object that survives scene loads. Once openNet arms it, it counts about
 * three seconds of frame time, asks the payment SDK to initialise its operator, and then destroys
 * itself.
 */
using UnityEngine;

public class NetworkHelper : MonoBehaviour
{
    private float m_time = 0;

	private static NetworkHelper s_instance;
	public static NetworkHelper instance {
		// Unity's overloaded null check treats a destroyed helper as null, so the next access
		// after self-destruction builds a fresh one.
		get { if (s_instance == null) {
				GameObject container = new GameObject ("NetWorkHelper");
				DontDestroyOnLoad (container);
				s_instance = container.AddComponent<NetworkHelper> ();
			}			
			return s_instance;
		}
	}

    private bool m_isNet = false;
	public void openNet ()
	{
        m_isNet = true;
	}

    public void Update()
    {
        if (m_isNet)
        {
            m_time += Time.deltaTime;
            if (m_time >= 3)
            {
                PaymentManager.instance.paymentSdk.InitOperator();
                m_isNet = false;
                Destroy(this.gameObject);
            }
        }
    }
}
