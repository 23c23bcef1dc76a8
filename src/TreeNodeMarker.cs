/*
 * Draws gray drop-position markers on a TreeView: a 2-pixel line at a node's top or bottom edge,
 * or a frame around the node. prevRect holds the last marker area. Each Draw method skips drawing
 * when the new area equals it, and otherwise erases the old area with ClearMarker first. Markers
 * are painted straight onto the control, so a repaint of the tree removes them.
 */
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// ツリーノードのドロップ位置マーカー描画
/// </summary>
public class TreeNodeMarker {

	private Rectangle prevRect;

    public virtual void DrawUpperMarker(TreeView tv, TreeNode tn) {
        Rectangle cur_rect = tn.Bounds;
        // Example: a node with Top 40 gives a band covering y 39 to 40 across the full client
        // width.
        Rectangle rect = new Rectangle(0,
            cur_rect.Top - 1,
			tv.ClientSize.Width,
            2);

        if( rect != prevRect ) {
            ClearMarker( tv );
            Graphics g = tv.CreateGraphics();
            g.FillRectangle( Brushes.Gray,rect);
            g.Dispose();
            prevRect = rect;
        }
    }

    public virtual void DrawLowerMarker(TreeView tv,TreeNode tn) {
        Rectangle cur_rect = tn.Bounds;
        Rectangle rect = new Rectangle(0,
            cur_rect.Bottom - 1,
			tv.ClientSize.Width,
            2);
        if( rect != prevRect ) {
            ClearMarker( tv );
            Graphics g = tv.CreateGraphics(); 
            g.FillRectangle( Brushes.Gray,rect );
            g.Dispose();
            prevRect = rect;
        }
    }

    public virtual void DrawSelfMarker(TreeView tv,TreeNode tn) {
        Rectangle cur_rect = tn.Bounds;
        Rectangle rect = new Rectangle(0,
            cur_rect.Top - 1,
			tv.ClientSize.Width,
            cur_rect.Height + 2);
        if( rect != prevRect ) {
            ClearMarker( tv );
            Graphics g = tv.CreateGraphics(); 
            g.FillRectangle(Brushes.Gray,
                0,cur_rect.Top - 1, tv.ClientSize.Width, 2 );	// 上
            g.FillRectangle(Brushes.Gray,
                0,cur_rect.Bottom - 1, tv.ClientSize.Width, 2 );	// 下

            g.FillRectangle(Brushes.Gray,
                0,cur_rect.Top - 1, 2, cur_rect.Height );	// 左
            g.FillRectangle(Brushes.Gray,
                tv.ClientSize.Width - 2,cur_rect.Top - 1, 2, cur_rect.Height );	// 右
            g.Dispose();

            prevRect = rect;
        }
    }

    public virtual void ClearMarker(TreeView tv) {
        // Invalidating only prevRect and then forcing Update repaints that area at once, erasing
        // the old marker before the new one is drawn.
        tv.Invalidate( prevRect );
        tv.Update();
    }
}
