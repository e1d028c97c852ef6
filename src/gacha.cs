/*
 * Runs a coin-priced draw against a server and updates the UI panels with the result. The flow
 * goes call_oji_func → gacya_oji (a fade on the effect image) → Serverpost (balance reload and
 * coin check) → HttpPost (the draw request, watched by CheckTimeOut) → sdata (saving the drawn
 * item and the reduced coin count). The static mchicoin.chicoin holds the balance, which is shared
 * by the load callbacks, the price check and the save. The field reint counts save retries and is
 * reset before each save. close returns the panels to their start state and reloads the balance
 * through disp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class gacha : MonoBehaviour {

    //ガチャのURL
    private string url = "http://coin.game.example/gacya.php";

    //サーバーへのアクセスキー
    private string token = "YOUR_SERVER_TOKEN";

    //タイムアウトする時間
    private float timeoutsec = 5f;
        void Start(){
            disp();
        }
    /// <summary>
    /// Asks the server for the balance, then compares the balance against the price of 3. With
    /// enough coins it sends the draw request. With too few (for example 2) it shows the no-coin
    /// panel and hides the draw panel instead.
    /// </summary>
    public void Serverpost() {
    
        HTTP.Post (
        
            "http://coin.game.example/loadcoin.php",

                // POSTで送る項目のリストを連想配列で渡す
                new Dictionary<string, string> {
                    { "token", "YOUR_SERVER_TOKEN" },
                    { "id", cre_userid.GetOrCreateUUID() },
                },

                // 通信結果を受け取る関数（コルーチン）を設定
                ( WWW www ) => {
                    // 通信結果を取得
                    string result = www.text;
                    // An empty reply leaves the balance as it was; a reply that is not a whole
                    // number makes int.Parse throw.
                    if(result != string.Empty)
                    {
                        mchicoin.chicoin = int.Parse(result);
                    }
                },

                // エラーが起きたときに受け取る関数（コルーチン）を設定（option）
                ( WWW www ) => {
                }
            );
          
              // The check reads the static balance as it stands when this line runs.
              if(3 <= mchicoin.chicoin) {
                  
                var dic = new Dictionary<string, string>();
                dic.Add("token",token);
                dic.Add("id",cre_userid.GetOrCreateUUID());
                StartCoroutine(HttpPost(url, dic));
            }else {
                Debug.Log("コインが足りません");
                no_coin.SetActive(true);
                gacya.SetActive(false);
            }
            
        }

    public Text Errorlabel;
    public Text itemname;
    public Text coinlabel;
    public Text rank;
    public GameObject Error;
    public GameObject gacya;
    public GameObject re;
    public GameObject error_gacya;
    public GameObject no_coin;

    public GameObject oji;
    public GameObject oji_other;
    public GameObject setumei;

    public GameObject gold_egg;
    public GameObject silver_egg;

    public Image oji_effect_img;

    float alp;

    /// <summary>
    /// Copies each dictionary pair into a form field and sends the form. It then waits on
    /// CheckTimeOut before looking at the outcome, so a request error, a server "error" reply and a
    /// timeout each end with the error panel shown.
    /// </summary>
    private IEnumerator HttpPost(string url, Dictionary<string, string> post)
    {
        var form = new WWWForm();
        foreach (var post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        var www = new UnityEngine.WWW(url, form);

        //タイムアウト監視コルーチン
        yield return StartCoroutine(CheckTimeOut(www, timeoutsec));

        //エラーが出る場合
        if (www.error != null)
        {
            Error.SetActive(true);
            gacya.SetActive(false);
        }
        else
        {
            // After a timeout isDone is still false, so nothing here runs and only the timeout
            // panel set by CheckTimeOut remains.
            if (www.isDone)
            {
                if (www.text == "error")
                {
                    Errorlabel.text = "サーバー認証に失敗しました";
                    Error.SetActive(true);
                    gacya.SetActive(false);
                    yield break;
                }
                // The reply is comma-separated: [0] goes to sdata as the item id, [1] is the image
                // address, [2] is the item name and [3] is the rank. A reply with fewer than four
                // fields throws on backarr[3].
                string[] backarr = www.text.Split(',');
                // Rank "s" shows the gold egg; any other rank shows the silver one.
                if(backarr[3] == "s"){
                    gold_egg.SetActive(true);
                    silver_egg.SetActive(false);
                    oji_other.SetActive(false);
                }else{
                    gold_egg.SetActive(false);
                    silver_egg.SetActive(true);
                    oji_other.SetActive(false);
                }
                // The egg stays on screen for two seconds before the result is filled in.
                yield return new WaitForSeconds(2.0F);
                itemname.text = backarr[2];
                ImageDownloder.url = backarr[1];
                rank.text = "ランク" + backarr[3];
                // Resets the retry count, so the save that follows gets a fresh set of retries.
                reint = 0;
                sdata(backarr[0]);
                oji.SetActive(false);
                gacya.SetActive(false);
                setumei.SetActive(true);
            }
        }
    }

    //通信時のタイムアウト
    private IEnumerator CheckTimeOut(WWW www, float timeout)
    {
        // Polls once per frame. When at least timeout seconds (5 by default) have passed, it shows
        // the timeout message and stops waiting. The request itself is not cancelled.
        float requestTime = Time.time;

        while (!www.isDone)
        {
            if (Time.time - requestTime < timeout)
            {
                yield return null;
            }
            else
            {
                Errorlabel.text = "通信がタイムアウトしました";
                Error.SetActive(true);
                gacya.SetActive(false);
                break;
            }
        }

        // Adds one more frame before HttpPost resumes.
        yield return null;
    }

    /// <summary>
    /// Fetches the balance and writes it to the label as "所持:N チコイン". An empty reply leaves the
    /// label unchanged.
    /// </summary>
    public void disp(){
        HTTP.Post (
        
            "http://coin.game.example/loadcoin.php",

                // POSTで送る項目のリストを連想配列で渡す
                new Dictionary<string, string> {
                    { "token", "YOUR_SERVER_TOKEN" },
                    { "id", cre_userid.GetOrCreateUUID() },
                },

                // 通信結果を受け取る関数（コルーチン）を設定
                ( WWW www ) => {
                    // 通信結果を取得
                    string result = www.text;
                    if(result != string.Empty)
                    {
                        mchicoin.chicoin = int.Parse(result);
                        coinlabel.text = "所持:" + mchicoin.chicoin.ToString() + "チコイン";
                    }
                },

                // エラーが起きたときに受け取る関数（コルーチン）を設定（option）
                ( WWW www ) => {
                }
            );
    }

    /// <summary>
    /// Shows the draw panel and both characters again, hides the eggs, the description and re, then
    /// reloads the balance.
    /// </summary>
    public void close(){

        gacya.SetActive(true);
        gold_egg.SetActive(false);
        silver_egg.SetActive(false);
        oji.SetActive(true);
        oji_other.SetActive(true);
        setumei.SetActive(false);

        re.SetActive(false);
        disp();
    }

    public void gacya_start(){
        gacya.SetActive(false);
        re.SetActive(true);
    }

    /// <summary>
    /// Both save callbacks in sdata share this counter. Retries go on while it is 3 or less, so it
    /// can reach 4 before the failure panel shows.
    /// </summary>
    public int reint = 0;

    /// <summary>
    /// The null check guards only the item save that follows it. The coin save below runs on every
    /// call, so a retry with null resends only the coins. Only the exact 404 and 503 error texts,
    /// with their trailing carriage return, trigger a retry.
    /// </summary>
    public void sdata(string mid){

        //コインだけを送り直すときはnull
        if(mid != null)
        HTTP.Post (
        
            "http://coin.game.example/savegacya.php",

                // POSTで送る項目のリストを連想配列で渡す
                new Dictionary<string, string> {
            { "token", "YOUR_SERVER_TOKEN" },
            { "id", cre_userid.GetOrCreateUUID() },
            { "monsterid", mid },
                },

                // 通信結果を受け取る関数（コルーチン）を設定
                ( WWW www ) => {
                },

                // エラーが起きたときに受け取る関数（コルーチン）を設定（option）
                ( WWW www ) => {
                    //エラーがサーバー負荷関係なら
                    if(reint<=3)
                    {
                      if(www.error == "404 Not Found\r"){
                          sdata(mid);
                          reint = reint + 1;
                      }
                      if(www.error == "503 Service Temporarily Unavailable\r"){
                          sdata(mid);
                          reint = reint + 1;
                      }
                    }else{
                      error_gacya.SetActive(true);
                gacya.SetActive(false);
                    }
                }
            );

            HTTP.Post (
        
            "http://coin.game.example/save.php",

                // POSTで送る項目のリストを連想配列で渡す
                new Dictionary<string, string> {
                    { "token", "YOUR_SERVER_TOKEN" },
                    { "id", cre_userid.GetOrCreateUUID() },
                    { "chicoin", (mchicoin.chicoin-3).ToString() },
                },

                // 通信結果を受け取る関数（コルーチン）を設定
                ( WWW www ) => {
                },

                // エラーが起きたときに受け取る関数（コルーチン）を設定（option）
                ( WWW www ) => {
                    //エラーがサーバー負荷関係なら
                    if(reint<=3)
                    {
                      if(www.error == "404 Not Found\r"){
                          sdata(null);
                          reint = reint + 1;
                      }
                      if(www.error == "503 Service Temporarily Unavailable\r"){
                          sdata(null);
                          reint = reint + 1;
                      }
                    }else{
                      error_gacya.SetActive(true);
                gacya.SetActive(false);
                    }
                }
            );
    
    }

    public void close_nocoin(){
        no_coin.SetActive(false);
        gacya.SetActive(true);
    }

    public void call_oji_func() {
        StartCoroutine(gacya_oji());
    }

    /// <summary>
    /// Raises alp by 0.1 ten times, about 0.1 s apart, then lowers it ten times, and only then
    /// starts Serverpost. alp is a field that is never reset, so each run starts from wherever the
    /// last run left it.
    /// </summary>
    public IEnumerator gacya_oji(){
        for(int i = 0; i < 10; i++){
            alp += 0.1F;
             //Alpha（α値）を変更する
            Color tempColor = oji_effect_img.color;
            tempColor.a = alp;
            oji_effect_img.color = tempColor;
          yield return new WaitForSeconds(.1f);
        }
        for(int i = 0; i < 10; i++){
            alp -= 0.1F;
             //Alpha（α値）を変更する
            Color tempColor = oji_effect_img.color;
            tempColor.a = alp;
            oji_effect_img.color = tempColor;
          yield return new WaitForSeconds(.1f);
        }
            Serverpost();
    }
}
