using UnityEngine;
public class EvriroIosSdkCallBack : BaseSinglton<EvriroIosSdkCallBack>
{
}
