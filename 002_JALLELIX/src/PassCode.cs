/*
 * Takes a passcode one label at a time: each click appends the clicked object's UILabel text and
 * adds a light to the grid. Once enough characters are in, a coroutine waits 0.8 seconds, then
 * fades out to the Logo scene on a match, or clears the entry and lights for another try.
 */
using JALLELIX;
using UnityEngine;
using System.Collections;

public class PassCode : SceneBehaviour
{
    [SerializeField, Header("入力中のパスコード")] private string enterPass;
    [SerializeField, Header("ライトPrefab")] private GameObject ligthObject;
    [Header("グリッド"), SerializeField] private GameObject gridObject;
    [SerializeField, Header("パスコード")] private string passCode = string.Empty;

    protected override void Awake()
    {
        UIGrid uiGrid = gridObject.GetComponent<UIGrid>();
        // One grid column per passcode character, so a 4-character code lays its lights out in a
        // single row of 4.
        uiGrid.maxPerLine = passCode.Length;
    }

    protected override void Start()
    {
        base.Start();
        enterPass = string.Empty;
    }

    protected override void Update()
    {

    }

    public void OnClick(GameObject _sender)
    {
        // 信号の変更
        UILabel uiLabel = _sender.GetComponent<UILabel>();
        if (uiLabel == null)
        {
            return;
        }
        enterPass += uiLabel.text;

        // ライトの生成
        GameObject light = GameObject.Instantiate(ligthObject);
        light.transform.parent = gridObject.transform;
        light.transform.localPosition = Vector3.zero;
        light.transform.localScale = Vector3.one;
        gridObject.GetComponent<UIGrid>().Reposition();

        // 条件の確認
        if (enterPass.Length >= passCode.Length)
        {
            if (enterPass == passCode)
            {
                StartCoroutine(Wait(true));
            }

            else
            {
                StartCoroutine(Wait(false));
            }
        }
    }

    private IEnumerator Wait(bool result)
    {
        yield return new WaitForSeconds(0.8f);

        if (result)
        {
            GameManager.Instance.FadeOut(() =>
            {
                ChangeScene("Logo", false);
            });
        }

        else 
        {
            enterPass = string.Empty;
            foreach(Transform t in gridObject.transform)
            {
                Destroy(t.gameObject);
            }
        }
        yield return null;
    }
}
