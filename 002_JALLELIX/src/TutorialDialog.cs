/*
 * Shows tutorial pages, loaded as textures from a resource bundle named by the dialog's Body, in a
 * grid that centres on one page at a time. Input stays off from Awake until the pages are built,
 * because the open runs as a coroutine that loads the pages before calling the base open. Prev,
 * next and swipes all end in OnPageChanged, which reads the page index back from the widget name
 * and refreshes the label and arrows. The textures are unloaded when the close completes.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
    public class TutorialDialog : DialogBase
    {

        [SerializeField]
        protected UIGrid grid;

        [SerializeField]
        private UILabel pageLabel;

        [SerializeField]
        private UISpriteButton okButton;
        [SerializeField]
        private UISpriteButton prevButton;
        [SerializeField]
        private UISpriteButton nextButton;

        private int TotalPageNum { get; set; }
        private int SelectedPageIndex {get;set;}

        private GameObject[] Pages;

        protected override void Awake()
        {
            base.Awake();

            okButton.SetTapEvent(CloseButton_OnTap);
            prevButton.SetTapEvent(PrevButton_OnTap);
            nextButton.SetTapEvent(NextButton_OnTap);
            // Input stays off until LoadPages finishes, so no tap can reach Pages before it
            // exists.
            SetInputEnable(false);
        }


        public override void OpenDialog(System.Action<DialogManager.DIALOG_RESULT> receiver)
        {
          StartCoroutine(Open(receiver));
        }

        private IEnumerator Open(System.Action<DialogManager.DIALOG_RESULT> receiver)
        {
            transform.localScale = Vector3.zero;

            SetDepthAllChildrens(RootDepth);

            // Pages are drawn from RootDepth + 50 upward, one depth step per page.
            yield return StartCoroutine(LoadPages(DialogInfo.Body, RootDepth + 50 ));

            int depth = RootDepth;
            // base.OpenDialog runs with RootDepth at 0, and the value is restored right after, so
            // later code sees the original depth.
            RootDepth = 0;
            base.OpenDialog(receiver);
            RootDepth = depth;
        }

        private IEnumerator LoadPages(string bundleName,int depth)
        {
            ResourceManager resMan = ResourceManager.Instance;
            resMan.LoadAsync<Texture>(bundleName + "@*", ResourceGroup.Tutorial);
            // Waits until the resource manager no longer reports loading.
            yield return new WaitWhile(() => { return resMan.IsLoading == true; });

            Texture[] textures = resMan.GetResources<Texture>(bundleName + "@");
            TotalPageNum = textures.Length;

            Pages = new GameObject[TotalPageNum];

            int i = 0;
            // Sorting by texture name sets the page order, and each widget is named by its index
            // with two digits ("00", "01" and so on), which OnPageChanged parses back.
            foreach (Texture tex in textures.OrderBy(t=>t.name))
            {
                UITexture widget = NGUITools.AddWidget<UITexture>(grid.gameObject,depth+i);
                widget.name = i.ToString("00");
                widget.mainTexture = tex;
                widget.width = (int)grid.cellWidth;
                widget.height = (int)grid.cellHeight;

                Pages[i] = widget.gameObject;
                i++;
            }


            BoxCollider2D collider = grid.GetComponent<BoxCollider2D>();
            float width = grid.cellWidth;
            // Sized to cover every cell: with a cell width of 600 and 3 pages, the size is 1800
            // and the offset 600, spanning cells centred at 0, 600 and 1200.
            collider.offset= new Vector2(width* 0.5f* (TotalPageNum-1), 0);
            collider.size = new Vector2(width * TotalPageNum, 800);

            grid.GetComponent<UICenterOnChild>().onCenter+= OnPageChanged;

            UpdatePageLabel();

            SetInputEnable(true);
        }

        protected override void CloseDialogComplete()
        {
            base.CloseDialogComplete();

            SingletonMonoBehaviour<ResourceManager>.Instance.Unload(DialogInfo.Body+"@*");

            OnResultReceiver(Result);
        }

        private void CloseButton_OnTap(GameObject sender)
        {
            Result = DialogManager.DIALOG_RESULT.OK;
            // Unsubscribed before closing, so no page change reaches the handler during the close.
            grid.GetComponent<UICenterOnChild>().onCenter -= OnPageChanged;
            CloseDialog();
        }

        private void PrevButton_OnTap(GameObject sender)
        {
            if (SelectedPageIndex > 0)
            {
                grid.GetComponent<UICenterOnChild>().CenterOn(Pages[SelectedPageIndex - 1].transform);
            }
        }

        private void NextButton_OnTap(GameObject sender)
        {
            if (SelectedPageIndex < TotalPageNum -1)
            {
                grid.GetComponent<UICenterOnChild>().CenterOn(Pages[SelectedPageIndex + 1].transform);
            }
        }

        private void OnPageChanged(GameObject obj)
        {
            // Relies on the two-digit widget names from LoadPages; the sound plays only when the
            // centred page differs from the current one.
            int page = int.Parse(obj.name);
            if (SelectedPageIndex != page )
            {
                AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_FLICK);
            }

            SelectedPageIndex = page;


            UpdatePageLabel();
        }

        private void UpdatePageLabel()
        {
            // Shows a page number counted from 1, so index 0 of 5 pages reads "1 / 5"; the prev
            // arrow hides on the first page and the next arrow on the last.
            pageLabel.text = string.Format ("{0} / {1}",SelectedPageIndex+1,TotalPageNum);

            prevButton.gameObject.SetActive(SelectedPageIndex>0);
            nextButton.gameObject.SetActive(SelectedPageIndex<TotalPageNum-1);
        }

        private void SetInputEnable(bool enable)
        {
            grid.enabled = enable;
            okButton.enabled = enable;
            prevButton.enabled = enable;
            nextButton.enabled = enable;
        }

    }
}
