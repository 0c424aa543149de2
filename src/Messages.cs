using System.Collections.Generic;

namespace com.think.messages
{
    public class Answer
    {
        public int Answer_id { get; set; }
        public string Answer_content { get; set; }
        public int Answer_icon { get; set; }
    }

    public class DebrisDetail
    {
        public string Debris_name { get; set; }
        public string Description { get; set; }
        public int Icon_id { get; set; }
        public int Type { get; set; }
        public int Recover { get; set; }
    }

    public class DebrisBagResponse
    {
        public int Debris_id { get; set; }
        public int Amount { get; set; }
        public DebrisDetail DebrisDetail { get; set; }
    }

    public class PlayerDebrisBagResponse
    {
        public List<DebrisBagResponse> PlayerDebrisBag { get; set; }
    }

    public class SyceeStoreResponse
    {
        public int Pos { get; set; }
        public int Kind { get; set; }
        public int Icon { get; set; }
        public int Icon2 { get; set; }
        public string Name { get; set; }
        public int TotalPrice { get; set; }
        public int Amount { get; set; }
        public int Discount { get; set; }
        public int Exchange { get; set; }
    }

    public class SyceeStoreMainResponse
    {
        public List<SyceeStoreResponse> SyceeStoreList { get; set; }
    }

    public class ResourceResponse
    {
        public int Type { get; set; }
        public int Icon { get; set; }
        public string Resource { get; set; }
        public int Num { get; set; }
    }

    public class MorrowAwardResponse
    {
        public int Award_id { get; set; }
        public bool IsChecked { get; set; }
        public ResourceResponse Resource { get; set; }
    }

    public class MorrowAwardListResponse
    {
        private List<MorrowAwardResponse> _resourceList;
        public Isset __isset;

        public List<MorrowAwardResponse> ResourceList
        {
            get { return _resourceList; }
            set
            {
                __isset.resourceList = true;
                _resourceList = value;
            }
        }

        public int CheckedNum { get; set; }

        public struct Isset
        {
            public bool resourceList;
        }
    }

    /// <summary>
    /// Hands each request, named after it, with its values to the game server.
    /// </summary>
    public static class RequestFactory
    {
        public static void sendQuestionRequest(int type, int questionId, int answerId)
        {
            GameServer.Receive("QuestionRequest", type, questionId, answerId);
        }

        public static void SendSpecialEquipmentRequest(int type, int id, int debrisId)
        {
            GameServer.Receive("SpecialEquipmentRequest", type, id, debrisId);
        }

        public static void SendSyceeStoreRequest(int type, int pos)
        {
            GameServer.Receive("SyceeStoreRequest", type, pos);
        }

        public static void sendExitGameRequest(List<int> awardIds)
        {
            GameServer.Receive("ExitGameRequest", awardIds);
        }
    }
}
