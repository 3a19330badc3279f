/*
 * Sends test chat requests to the server from three input fields: world and user messages need the
 * target uid, a name and a message, while system messages need only the message. The server
 * responses are ignored.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ChatTest : MonoBehaviour
{
    public InputField uid;

    public InputField tname;

    public InputField msg;

    public void onClickWorld()
    {
        // If any of the three fields is empty, nothing is sent.
        if (uid.text == string.Empty || tname.text == string.Empty || msg.text == string.Empty)
        {
            return;
        }

        JsonData jd = new JsonData();
        jd["tuid"] = uid.text;
        jd["name"] = tname.text;
        jd["msg"] = msg.text;

        SocketController.api("Chat.TestWorldChat", jd, (JsonData d) =>
        {
        });
    }

    public void onClickUser()
    {
        if (uid.text == string.Empty || tname.text == string.Empty || msg.text == string.Empty)
        {
            return;
        }

        JsonData jd = new JsonData();
        jd["tuid"] = uid.text;
        jd["name"] = tname.text;
        jd["msg"] = msg.text;

        SocketController.api("Chat.TestUserChat", jd, (JsonData d) =>
        {
        });
    }

    public void onClickSys()
    {
        if (msg.text == string.Empty)
        {
            return;
        }

        JsonData jd = new JsonData();
        jd["msg"] = msg.text;

        SocketController.api("Chat.TestSysChat", jd, (JsonData d) =>
        {
        });
    }
}
