// Stand-in for the network library's socket client (SocketClient, NetClient, WORK_STATE_ENUM), written
// for this project from its callers in UICtrl.cs and LayoutCtrl.ClothesAndGrid.cs. There is no network: the client
// talks to the in-process game-server stand-in (GameServer.cs).

public enum WORK_STATE_ENUM
{
    WORK_NING = 0,
}

namespace MyNet
{
    public class NetClient
    {
        internal NetClient()
        {
        }
    }

    /// <summary>
    /// Works (WORK_NING) once connected; before that, and after Disconnect, requests go nowhere.
    /// </summary>
    public class SocketClient : IEntity
    {
        // The state before a connection; the enum names only the working state.
        internal const WORK_STATE_ENUM WORK_IDLE = (WORK_STATE_ENUM)1;

        private WORK_STATE_ENUM m_WorkState = WORK_IDLE;
        private NetClient m_NetClient = new NetClient();

        public override bool Init(IMarsList args)
        {
            return true;
        }

        internal void Connect()
        {
            m_WorkState = WORK_STATE_ENUM.WORK_NING;
        }

        internal void Disconnect()
        {
            m_WorkState = WORK_IDLE;
        }

        public WORK_STATE_ENUM GetWorkState()
        {
            return m_WorkState;
        }

        public NetClient GetNetClient()
        {
            return m_NetClient;
        }

        public void SendYiyanContent(int lastWordsId, byte[] content)
        {
            if (m_WorkState == WORK_STATE_ENUM.WORK_NING)
            {
                GameServer.Send(lastWordsId, false, content);
            }
        }

        public void SendYiyanContentCHS(int lastWordsId, byte[] content)
        {
            if (m_WorkState == WORK_STATE_ENUM.WORK_NING)
            {
                GameServer.Send(lastWordsId, true, content);
            }
        }

        public void GetYiyanContent(int lastWordsId, int danmuId)
        {
            if (m_WorkState == WORK_STATE_ENUM.WORK_NING)
            {
                GameServer.Get(lastWordsId, false, danmuId);
            }
        }

        public void GetYiyanContentCHS(int lastWordsId, int danmuId)
        {
            if (m_WorkState == WORK_STATE_ENUM.WORK_NING)
            {
                GameServer.Get(lastWordsId, true, danmuId);
            }
        }
    }
}
