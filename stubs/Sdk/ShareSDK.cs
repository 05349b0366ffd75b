// Stand-in for ShareSDK (cn.sharesdk.unity3d, the share service, not rebuilt), written for this project
// from its callers in UICtrl.cs: a share answers on the next frame with the content's fields; it succeeds
// unless a test sets another answer.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        QZone = 6,
        Facebook = 10,
        Twitter = 11,
        WeChatMoments = 23,
    }

    public enum ResponseState
    {
        Success = 1,
        Fail = 2,
        Cancel = 3,
    }

    public static class ContentType
    {
        public const int Image = 2;
    }

    public class ShareContent
    {
        internal Hashtable m_Fields = new Hashtable();

        public void SetText(string text)
        {
            m_Fields["text"] = text;
        }

        public void SetTitle(string title)
        {
            m_Fields["title"] = title;
        }

        public void SetTitleUrl(string titleUrl)
        {
            m_Fields["titleUrl"] = titleUrl;
        }

        public void SetComment(string comment)
        {
            m_Fields["comment"] = comment;
        }

        public void SetImagePath(string imagePath)
        {
            m_Fields["imagePath"] = imagePath;
        }

        public void SetShareType(int shareType)
        {
            m_Fields["type"] = shareType;
        }
    }

    public class ShareSDK : UnityEngine.MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        private int m_ReqID;

        // The answer to the next shares.
        internal ResponseState Answer = ResponseState.Success;

        public EventHandler authHandler { internal get; set; }
        public EventHandler shareHandler { internal get; set; }
        public EventHandler showUserHandler { internal get; set; }

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            int reqID = ++m_ReqID;
            Hashtable data = (Hashtable)content.m_Fields.Clone();
            UnityEngine.Engine.NextFrame(() =>
            {
                if (shareHandler != null)
                {
                    shareHandler(reqID, Answer, platform, data);
                }
            });
            return reqID;
        }
    }
}
