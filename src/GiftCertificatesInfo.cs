using UnityEngine;

public class GiftCertificatesInfo : MonoBehaviour {

    public UIInput TextInfo; //输入框

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// The gift-code field is emptied on both show and hide, so an old code never carries over to
    /// the next open.
    /// </summary>
    void OnEnable()
    {
        TextInfo.value = string.Empty;
        
    }
    void OnDisable()
    { 
        TextInfo.value = string.Empty;
    }
  

    /// <summary>
    /// 清除input的信息
    /// </summary>
    public void ClearInfo()
    {
        TextInfo.value = string.Empty;
      
    }
}
