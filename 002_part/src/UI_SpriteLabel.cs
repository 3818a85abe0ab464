using UnityEngine;

[ExecuteInEditMode]
public class UI_SpriteLabel : MonoBehaviour
{
    public string spriteName;
    public UIAtlas atlas;
    public enum AlignmentType
    {
        left,
        center,
    }
    public AlignmentType alignment = AlignmentType.left;
    public int depth = 0;
    public string mText = "";

    //字体大小
    public int fontSize;

    //间距
    public int xSpace;

    //字的位置
    [ExecuteInEditMode]
    public void CreateLabel()
    {
        if (mText == null) return;
        // Old glyph sprites are removed first so repeated calls do not stack copies.
        transform.DeleteAllChild();
        char[] txt = mText.ToCharArray();
        float x = 0, lastWidth = 0;
        for (int i = 0; i < txt.Length; i++)
        {
            string str = txt[i].ToString();
            // Each string comes from a single char, so it is never empty and this test always
            // passes.
            if ("" != str)
            {
                string name = "";
                int s = txt[i];
                // Comma and plus map to named sprites; every other char is appended to spriteName
                // as is, so the atlas needs one sprite per digit used.
                if ("," == str)
                    name = spriteName + "douhao";
                else if ("+" == str)
                    name = spriteName + "jiahao";
                else
                    name = spriteName + str;
                UISprite cloneLabel = NGUITools.AddSprite(gameObject, atlas, name);
                cloneLabel.depth = depth;
                cloneLabel.name = i + "";
                cloneLabel.MakePixelPerfect();
                // Neighbouring glyph centres lie half of each glyph's width plus xSpace apart, so
                // glyphs of mixed widths neither overlap nor leave uneven gaps.
                if (i > 0) x += (lastWidth + cloneLabel.width) / 2f + xSpace;
                lastWidth = cloneLabel.width;
                // Placed from the left; centred text is moved back by half its length below.
                cloneLabel.transform.localPosition = new Vector3(x, 0, 0);
            }
        }
        // Centred: for 4 chars of width 20 with xSpace 0 the first glyph sits at -30 and the last at 30.
        if (alignment == AlignmentType.center)
            foreach (Transform glyph in transform) glyph.localPosition -= new Vector3(x / 2f, 0, 0);
    }

    void OnWizardUpdate()
    {
        CreateLabel();
    }

    [ContextMenu("显示文字")]
    public void ShowLabel()
    {
        CreateLabel();
    }

    public void ShowContent(string content)
    {
        mText = content;
        CreateLabel();
    }
}
