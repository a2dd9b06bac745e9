/*
 * A background thread listens for UDP datagrams on port 5601, splits each on '|', and parses the
 * fields. Fields 0 to 3 form the gyro quaternion, with field 0 stored as w; fields 4 and 5 are the
 * touch target and button; fields 6 and 7 are the touch position. Update copies Gyro into GyroRot
 * under a lock on this object, while the touch fields are written without that lock.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Get_DayDream : MonoBehaviour
{
	public Transform GyroMesh;

	public Text ShowText;

	public Thread GetThread;

	private UdpClient Get_Client;

	private IPEndPoint remote;

	public Vector4 Gyro = Vector4.zero;

	public Quaternion GyroRot;

	public Vector2 TouchPos = Vector2.zero;

	public string TouchButton = string.Empty;

	public string TouchTarget = string.Empty;

	public static string A = "0";

	public static string B = "0";

	private byte[] data;

	private string text;

	private string[] parts;

	private void Start()
	{
		this.GyroRot = this.GyroMesh.rotation;
		this.GetThread = new Thread(this.GetClient);
		// A background thread does not keep the process running when the app exits.
		this.GetThread.IsBackground = true;
		this.GetThread.Start();
	}

	private void GetClient()
	{
		this.Get_Client = new UdpClient(5601);
		while (true)
		{
			try
			{
				// Receive blocks until a datagram arrives. After OnDestroy closes the client, an
				// ObjectDisposedException ends the thread; any other failure, including short or
				// malformed messages, is swallowed and the loop waits again.
				this.data = this.Get_Client.Receive(ref this.remote);
				this.text = Encoding.UTF8.GetString(this.data);
				this.parts = this.text.Split('|');
				lock (this)
				{
					this.Gyro = new Vector4(float.Parse(this.parts[1]), float.Parse(this.parts[2]), float.Parse(this.parts[3]), float.Parse(this.parts[0]));
				}
				this.TouchTarget = this.parts[4];
				this.TouchButton = this.parts[5];
				this.TouchPos = new Vector2(float.Parse(this.parts[6]), float.Parse(this.parts[7]));
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			catch
			{
			}
		}
	}

	private void Update()
	{
		lock (this)
		{
			// The quaternion indexer runs 0 to 3 as x, y, z, w, so GyroRot takes Gyro's components
			// in order.
			this.GyroRot[0] = this.Gyro.x;
			this.GyroRot[1] = this.Gyro.y;
			this.GyroRot[2] = this.Gyro.z;
			this.GyroRot[3] = this.Gyro.w;
		}
	}

	private void OnDestroy()
	{
		this.Get_Client.Close();
	}
}
