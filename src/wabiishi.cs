/*
 * Gives the player coins attached to server notices. On the first run, with no stored "infoid", it
 * only saves the server's latest notice id and returns, so older notices are not paid out. Later
 * runs post the user id and stored id and read back comma-separated notice lines. They add the
 * coins of each line numbered past the stored id and show those texts on a panel, then load the
 * player's coin total from the server, add the gain, save it, and store the new line count as
 * "infoid" only after that save succeeds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class wabiishi : MonoBehaviour
{
    public string saisinid;
    public string[] oshirase;

    private int oshirasect = 0;

    public GameObject oshirasepanel;

    public Text messagetxt;

    public string mesall;
    public string[] expstr;

    public int pchicoin;

    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent, which marks the
        // first run.
        if(PlayerPrefs.GetString("infoid") == string.Empty)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("token", "YOUR_API_TOKEN");

            HTTP.Post(
            "http://coin.game.example/get_saishin.php",
            dic,
            (WWW www) => {
                string response = www.text;
                PlayerPrefs.SetString("infoid",response);

            },
            (WWW www) => {
                // 通信が失敗したときの処理

            });
            //初回は最新のお知らせIDを受け取るだけで、過去のお知らせは配らない
            return;
        }

        Dictionary<string, string> dic2 = new Dictionary<string, string>();
        dic2.Add("token", "YOUR_API_TOKEN");
        dic2.Add("id", cre_userid.GetOrCreateUUID());
        // The stored id must parse as an integer, since it is compared with int.Parse further
        // down.
        dic2.Add("infoid", PlayerPrefs.GetString("infoid","0"));

        HTTP.Post(
            "http://coin.game.example/info.php",
            dic2,
            (WWW www) => {
                string response = www.text;
                string[] lines = Regex.Split(response, ",");

                Debug.Log(lines[0]);

                // A first field of "saishin" means no new notices, and nothing else happens.
                if(lines[0] != "saishin")
                {
                    oshirasepanel.SetActive(true);
                    oshirase = response.Split('\n');
                    for (int i = 0; i < oshirase.Length; i++)
                    {
                        if(oshirase[i] != string.Empty)
                        {
                            oshirasect++;
                            // Only non-empty lines are counted, so with a stored id of 2 and three
                            // lines, only the third line (oshirasect 3) is paid and shown.
                            if (int.Parse(PlayerPrefs.GetString("infoid", "0")) < oshirasect)
                            {
                                // Field 2 is the coin amount, and fields 1 and 0 form the shown
                                // text.
                                expstr = oshirase[i].Split(',');

                                pchicoin += int.Parse(expstr[2]);

                                mesall += expstr[1] + ":" + expstr[0] + "\n---------------------------------------------------------------\n";

                            }

                        }

                    }

                    Dictionary<string, string> sendcoindic = new Dictionary<string, string>();
                    sendcoindic.Add("token", "YOUR_API_TOKEN");
                    sendcoindic.Add("id", cre_userid.GetOrCreateUUID());

                    // ----- ロードを開始 -----
                    HTTP.Post(
                        "http://coin.game.example/loadcoin.php",
                        sendcoindic,
                        (WWW www2) => {
                            string response3 = www2.text;

                            if (response3 != string.Empty) {
                                mchicoin.chicoin = int.Parse(response3);
                                // The notice coins are added to the total just loaded from the
                                // server, and that sum is sent back as the new total.
                                mchicoin.chicoin += pchicoin;
                                // ----- チコインの増加を送信---------
                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                dic.Add("token", "YOUR_API_TOKEN");
                                dic.Add("id", cre_userid.GetOrCreateUUID());
                                dic.Add("chicoin", mchicoin.chicoin.ToString());

                                HTTP.Post(
                                "http://coin.game.example/save.php",
                                dic,
                                (WWW www3) => {
                                    // Because the id is stored only here, a failed load or save
                                    // leaves the old id, and the same notices are handled again on
                                    // the next start.
                                    PlayerPrefs.SetString("infoid", oshirasect.ToString());
                                },
                                (WWW www3) => {
                                    // 通信が失敗したときの処理

                                });
                            }
                           
                        },
                        (WWW www2) => {
                            // 通信が失敗したときの処理

                        });
                   
                    // The panel is hidden again when no line was past the stored id.
                    if(mesall == string.Empty)
                    {
                        oshirasepanel.SetActive(false);
                    }

                    messagetxt.text = mesall + "+" + pchicoin + "チコイン";

                }
            },
            (WWW www) => {
                // 通信が失敗したときの処理

            });

    }

    
}
