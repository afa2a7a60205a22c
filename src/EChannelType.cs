/*
 * Lists channel kinds with explicit, gapped integer codes; casting an unlisted integer still
 * yields an unnamed value.
 */
#region enroll/data

public enum EChannelType
{
    PC = 2,
    Self_Android = 3,
    Self_Ios = 4,
    WP_WFK = 101,
    Android_GooglePlay_Tencent = 103,
    IOS_Tencent = 104,
    Android_Tencent_China = 105,
    Android_Google_Kakao = 106,
    iOS_Kakao = 107,
    Android_Onestroe_Kakao = 108,
}

#endregion
