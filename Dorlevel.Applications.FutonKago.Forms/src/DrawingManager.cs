/*
 * Builds and draws a side-view section of stacked kago on a slope, with one partial view on the
 * renderer's paper. That view holds layers for a height scale and placement grid, terrain, the
 * placed kago with their slope line, a hidden wall polygon and a stick figure. Geometry depends on
 * WorkData.N1: row r is shifted right by r * N1. AddPartialPlanAndLayers must run first, because
 * it creates the renderer and every layer that the other public methods use. The visibility
 * toggles, the style change and FitView each end with DrawEntities to redraw.
 */
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Geometry;
using Dorlevel.Applications.FutonKago.Data;

namespace Dorlevel.Applications.FutonKago.Forms
{
    public class DrawingManagerSample
    {
        public FutonKagoApplicationData WorkData { get; set; }
        private IEntityRenderer _renderer;
        private IEnPartialView _kagoPartialView;
        private IEnLayer _kagoLayer;
        private IEnLayer _retainingWallLayer;
        private IEnLayer _terrainLayer;
        private IEnLayer _peopleLayer;
        private IEnLayer _gridLayer;
        private System.Windows.Forms.Control _drawingControl;

        private SharedObject<System.Drawing.Pen> _terrainPen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.Brown, 6));
        private SharedObject<System.Drawing.Brush> _terrainBrush = new SharedObject<System.Drawing.Brush>(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(200, System.Drawing.Color.Chocolate)));
        private SharedObject<System.Drawing.Pen> _paperGridPen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.PaleTurquoise, 2));
        private SharedObject<System.Drawing.Pen> _heightGridPen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.DarkGray, 2));
        private SharedObject<System.Drawing.Brush> _fontBrush = new SharedObject<System.Drawing.Brush>(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.DarkGray)));
        private SharedObject<System.Drawing.Pen> _kagoPen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.DarkSlateGray, 2));
        private SharedObject<System.Drawing.Brush> _kagoBrush = new SharedObject<System.Drawing.Brush>(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.DarkGray)));
        private SharedObject<System.Drawing.Pen> _assistLinePen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.DarkGray, 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Custom, DashPattern = new float[] { 4, 2 } });
        private SharedObject<System.Drawing.Font> _commonFont = new SharedObject<System.Drawing.Font>(new System.Drawing.Font("ＭＳＰゴシック", 1, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel));
        /// <summary>
        /// The slope line and its label hold this wrapper and _slopeLineTextBrush, not the pen and
        /// brush inside them, so ChangeSlopeLineActive restyles them by replacing Value without
        /// rebuilding any entity.
        /// </summary>
        private SharedObject<System.Drawing.Pen> _slopeLinePen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.DarkGray, 2));
        private SharedObject<System.Drawing.Brush> _slopeLineTextBrush = new SharedObject<System.Drawing.Brush>(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.DarkGray)));

        

        private SharedObject<System.Drawing.Pen> _peopleLinePen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.Black, 2));
        /// <summary>
        /// Width and depth of the terrain block in model units: addGroundEntity spans x from -100
        /// to 100 and y from 0 down to -50.
        /// </summary>
        private readonly SizeD groundSize = new SizeD(200, 50);

        public DrawingManagerSample(FutonKagoApplicationData data, System.Windows.Forms.Control drawingControl)
        {
            this.WorkData = data;
            this._drawingControl = drawingControl;
        }


        /// <summary>
        /// Stays false until the first AddPartialPlanAndLayers call creates the renderer.
        /// </summary>
        public bool CanRender
        {
           get{ return _renderer != null; }
        }
        public void Render(System.Drawing.Graphics g)
        {
            _renderer.Render(g);
        }

        // いったん全部の図形の頂点を作ってから、配置して描画します。
        private void UpdateAll()
        {
            // ShapeからPointsを作ります。
            _renderer.MakeShapeOfAllEntities();

            // 用紙上の変換行列を更新して、PointsOnPaperを更新できるようにします。
            _renderer.UpdateMatrixOnPaperOfAllEntities();

            // 用紙上のPointsを更新します。このときに、PointsOnPaperの座標が変更されて来ます。
            _renderer.UpdatePaperPointsOfAllEntities();

            // もう一度用紙上の変換行列を更新して、新しいPointsOnPaperを使って配置できるようにします。
            _renderer.UpdateMatrixOnPaperOfAllEntities();

            _renderer.DrawEntities();
        }

        /// <summary>
        /// Runs the same four geometry passes as UpdateAll but stops before DrawEntities, so
        /// drawing is left to the caller.
        /// </summary>
        public void UpdateEntities()
        {
            _renderer.MakeShapeOfAllEntities();
            _renderer.UpdateMatrixOnPaperOfAllEntities();
            _renderer.UpdatePaperPointsOfAllEntities();
            _renderer.UpdateMatrixOnPaperOfAllEntities();
        }

        public System.Drawing.Rectangle DrawRectangle { get; set; }
        /// <summary>
        /// 図が画面上におさまるようにします。
        /// </summary>
        public void FitView()
        {
            // Model height to fit on screen. 10 covers the height scale and the 10-row grid, which
            // reach y = 10. 6 covers the five kago rows, which reach y = 5, when the grid is
            // hidden.
            double drawHeight;
            if (_gridLayer.Visibled.Value == true)
            {
                drawHeight = 10;
            }
            else
            {
                drawHeight = 6;
            }

            int drawScreenHeight = DrawRectangle.Height;
            double drawPaperHeight = _kagoPartialView.MatrixForPaper.TransformHeight(drawHeight);

            // The int height is promoted to double, so the fraction is kept. Example: if
            // MatrixForPaper turns the height of 10 into 100 paper units and DrawRectangle is 500
            // pixels tall, the ratio is 5 on both axes.
            double ratio = drawScreenHeight / drawPaperHeight;
            // 倍率を適切に修正します。
            _renderer.ScreenMatrix.Scale = new Vector(ratio, ratio);

            // (-2, 0) is where the stick figure stands. It is mapped with the new scale but still
            // the old offset, and the mapped paper origin carries the same old offset. For a
            // scale-then-offset matrix the difference cancels the old offset, so adding bottomLeft
            // puts (-2, 0) at the bottom-left corner of DrawRectangle.
            Vector pMin = _kagoPartialView.MatrixForPaper.TransformPoint<Vector>(-2, 0);
            Vector pMin2 = _renderer.ScreenMatrix.TransformPoint<Vector>(pMin);
            Vector screenOrigin = _renderer.ScreenMatrix.TransformPoint<Vector>(new Vector(0, 0));
            Vector bottomLeft = new Vector(DrawRectangle.X, DrawRectangle.Height + DrawRectangle.Y);

            Vector offset = (screenOrigin - pMin2) + bottomLeft;

            _renderer.ScreenMatrix.Offset = offset;

            // 描画します。
            _renderer.DrawEntities();
        }

        public void Update()
        {

        }
        

        /// <summary>
        /// On the first call this creates the renderer. Later calls clear the paper view and
        /// rebuild every layer from the current WorkData.N1, replacing the layer fields and hiding
        /// the grid and wall layers again.
        /// </summary>
        public void AddPartialPlanAndLayers()
        {
            if (_renderer == null)
            {
                _renderer = new EntityRenderer(_drawingControl);
                _renderer.BackColor = System.Drawing.Color.LightCyan;
                _renderer.PaperView.Caption = "用紙";
            }
            else
            {
                _renderer.PaperView.Entities.Clear();
            }

            _kagoPartialView = new EnPartialView();
            _kagoPartialView.Caption = "かご部分図";
            _kagoPartialView.Matrix.Offset = new Vector(10, 10);
            _kagoPartialView.Matrix.Scale = new Vector(10, 10);
            _renderer.PaperView.Add(_kagoPartialView);

            // グリッドレイヤー
            _gridLayer = new EnLayer("グリッド");
            // The grid starts hidden. Showing it also makes FitView fit a height of 10 instead of
            // 6.
            _gridLayer.Visibled.Value = false;
            _kagoPartialView.Add(_gridLayer);
            this.AddKagoGridEntity(_gridLayer);
            addHeightGridEntity(_gridLayer);
            
            // 地形
            _terrainLayer = new EnLayer("地形");
            _kagoPartialView.Add(_terrainLayer);
            addGroundEntity(_terrainLayer);

            // かご
            _kagoLayer = new EnLayer("かご配置入力");
            _kagoPartialView.Add(_kagoLayer);
            addKagoEntity(_kagoLayer);

            // かご
            addKagoSlopeLine(_kagoLayer);

            // 仮想擁壁
            _retainingWallLayer = new EnLayer("仮想擁壁寸法入力");
            _kagoPartialView.Add(_retainingWallLayer);
            addRetainingWallEntity(_retainingWallLayer);
            _retainingWallLayer.Visibled.Value = false;

            // 表示だけのレイヤー
            // 人
            _peopleLayer = new EnLayer("人間");
            _kagoPartialView.Add(_peopleLayer);
            addPeopleEntity(_peopleLayer);
        }

        public void ChangePeopleVisible(bool value)
        {
            _peopleLayer.Visibled.Value = value;
            _renderer.DrawEntities();
        }

        /// <summary>
        /// This only redraws and does not refit the view, even though the flag changes the height
        /// FitView would use.
        /// </summary>
        public void ChangeKagoGridVisible(bool value)
        {
            _gridLayer.Visibled.Value = value;
            _renderer.DrawEntities();
        }

        /// <summary>
        /// Draws a vertical scale at x = -1 from y = 0 to 10, with a tick at each whole unit from 1
        /// to 10 and labels at 5 and 10.
        /// </summary>
        private void addHeightGridEntity(IEnLayer layer)
        {
            Vector start = new Vector(-1, 0);
            EnLine heightGrid = new EnLine(start, start + new Vector(0, 10), _heightGridPen);
            layer.Add(heightGrid);

            for (int i = 1; i < 11; i++)
            {
                // start.Y is 0, so tick i runs from (-1.1, i) to (-0.9, i).
                EnLine heightGridGraduation = new EnLine(start + new Vector(-0.1, start.Y + i), start + new Vector(0.1, start.Y + i), _heightGridPen);
                layer.Add(heightGridGraduation);
            }
            // Labels are anchored at x = -1.2, left of the ticks, and Far alignment puts the text
            // on the anchor's left. Each label gets its own font wrapper rather than _commonFont.
            EnText heightText5 = new EnText("5 m", start + new Vector(-0.2, 5), 5, new SharedObject<System.Drawing.Font>(new System.Drawing.Font("ＭＳＰゴシック", 1, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel)),_fontBrush)
            {
                Alignment = System.Drawing.StringAlignment.Far,
                LineAlignment = System.Drawing.StringAlignment.Center,

            };
            EnText heightText10 = new EnText("10 m", start + new Vector(-0.2, 10), 5, new SharedObject<System.Drawing.Font>(new System.Drawing.Font("ＭＳＰゴシック", 1, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel)), _fontBrush)
            {
                Alignment = System.Drawing.StringAlignment.Far,
                LineAlignment = System.Drawing.StringAlignment.Center,

            };
            layer.Add(heightText5);
            layer.Add(heightText10);
 
        }

        /// <summary>
        /// Draws a stick figure about 1.6 m tall, standing at x = -2 as a size reference. Its lines
        /// go to _peopleLayer and not to the layer argument, so this method must run after _peopleLayer is
        /// assigned.
        /// </summary>
        private void addPeopleEntity(IEnLayer layer)
        {
            // Traced points: the feet are at (-2, 0) and (-1.6, 0), the hip at (-1.8, 0.6), the
            // neck at (-1.8, 1.3) and the head centre at (-1.8, 1.5). The arm runs from (-1.8,
            // 0.95) to (-1.5, 1.1).
            Vector p0 = new Vector(-2, 0);
            Vector p1 = p0 + new Vector(0.4, 0);
            Vector p2 = Vector.Middle(p0, p1) + new Vector(0, 0.6);
            Vector p3 = p2 + new Vector(0, 0.7);
            Vector p4 = p3 + new Vector(0, 0.2);
            Vector p5 = Vector.Middle(p2, p3);
            Vector p6 = p5 + new Vector(0.3, 0.15);
            EnLine l1 = new EnLine(p0, p2, _peopleLinePen);
            _peopleLayer.Add(l1);
            EnLine l2 = new EnLine(p1, p2, _peopleLinePen);
            _peopleLayer.Add(l2);
            EnLine l3 = new EnLine(p2, p3, _peopleLinePen);
            _peopleLayer.Add(l3);
            EnLine l4 = new EnLine(p5, p6, _peopleLinePen);
            _peopleLayer.Add(l4);
            EnEllipse l5 = new EnEllipse(p4, new SizeD(0.2, 0.2), MathUtils.ToRadians(0), _peopleLinePen, _terrainBrush);
            _peopleLayer.Add(l5);
        }


        /// <summary>
        /// Fills a 10 by 10 grid of unit cells using the same row shift as addKagoEntity, so the
        /// placed kago land on cells of this grid.
        /// </summary>
        public void AddKagoGridEntity(IEnLayer layer)
        {
            double n1 = this.WorkData.N1;
            int maxColumn = 10;
            int maxRow = 10;
            SharedObject<System.Drawing.Pen> gridPen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.DarkGray, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Custom, DashPattern = new float[] { 4, 4 } });
            SharedObject<System.Drawing.Brush> gridBrush = new SharedObject<System.Drawing.Brush>(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(20, System.Drawing.Color.Cyan)));
            for (int i = 0; i < maxColumn; i++)
            {
                for (int j = 0; j < maxRow; j++)
                {
                    // The outer index i sets a row's y and shifts that row by i * N1. With N1 =
                    // 0.5, the cell at i = 3, j = 2 has its lower-left corner at (3.5, 3).
                    EnPolygon kago = DrawingUtils.GetKagoPolygon(j + i * n1, i, 1, 1, gridPen, gridBrush);
                    layer.Add(kago);
                }
            }
            // The anchor is (10 * N1 + 5, 10.5), half a unit above the grid. maxColumn / 2 is
            // integer division and gives 5.
            EnText kagoText = new EnText("▼グリッド上をクリック", new Vector(maxColumn * n1 + maxColumn / 2, maxColumn + 0.5), 5, _commonFont, _fontBrush)
            {
                Alignment = System.Drawing.StringAlignment.Center,
            };
            layer.Add(kagoText);
        }

        /// <summary>
        /// Outlines the rectangle from (0, 0) to (420, 297) with four lines added straight to the
        /// view, not to a layer.
        /// </summary>
        private void addPaperGridEntity(IEnPartialView partialView)
        {
            EnLine line1 = new EnLine(new Vector(0, 0), new Vector(0, 297), _paperGridPen);
            EnLine line2 = new EnLine(new Vector(0, 297), new Vector(420, 297), _paperGridPen);
            EnLine line3 = new EnLine(new Vector(420, 297), new Vector(420, 0), _paperGridPen);
            EnLine line4 = new EnLine(new Vector(420, 0), new Vector(0, 0), _paperGridPen);
            partialView.Add(line1);
            partialView.Add(line2);
            partialView.Add(line3);
            partialView.Add(line4);
        }

        private void addRetainingWallEntity(IEntityContainer<IEntity> layer)
        {
            // The outline runs from (-1, 0) up to (4, 10), across to (8, 10) and down to (3, 0),
            // and the first vertex repeats to close it. Both the base and the top are 4 wide, and
            // each side rises 10 over a run of 5.
            EnPolygon ret = new EnPolygon(
                        new List<Vector>()
                        {
                            new Vector(-1, 0),
                            new Vector(4, 10),
                            new Vector(8, 10),
                            new Vector(3, 0),
                            new Vector(-1, 0),
                        }, _kagoPen, _kagoBrush);
            layer.Add(ret);
        }

        /// <summary>
        /// Switches between a deep pink dashed pen of width 4 and a dark gray dashed pen of width
        /// 2; the label brush follows the same colour.
        /// </summary>
        public void ChangeSlopeLineActive(bool value)
        {
            // The old pen and brush are disposed before their replacements are assigned into the
            // same wrappers.
            _slopeLinePen.Value.Dispose();
            _slopeLineTextBrush.Value.Dispose();
            if (value == true)
            {
                _slopeLinePen.Value = new System.Drawing.Pen(System.Drawing.Color.DeepPink, 4);
                _slopeLineTextBrush.Value = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.DeepPink));
                _slopeLinePen.Value.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                _slopeLinePen.Value.DashPattern = new float[]{ 4, 2 };
            }
            else
            {
                _slopeLinePen.Value = new System.Drawing.Pen(System.Drawing.Color.DarkGray, 2);
                _slopeLineTextBrush.Value = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.DarkGray));
                _slopeLinePen.Value.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                _slopeLinePen.Value.DashPattern = new float[] { 4, 2 };
            }

            _renderer.DrawEntities();
        }
        /// <summary>
        /// Draws a line with the row slope 1 : N1, shifted N1 left of the rows' lower-left corners
        /// so that it runs parallel to them. At height r the line is at x = (r - 1) * N1.
        /// </summary>
        private void addKagoSlopeLine(IEnLayer layer)
        {
            double n1 = this.WorkData.N1;
            int columnIndex = 1;
            int rowIndex = 5;

            Vector p0 = new Vector(0, 0) + new Vector(-columnIndex * n1, 0);
            // Rises 5 over a run of 5 * N1. With N1 = 0.5, p0 is (-0.5, 0) and p1 is (2, 5). The
            // rise is always 5, so p1 - p0 is never zero when it is normalized.
            Vector p1 = p0 + new Vector(columnIndex * rowIndex * n1, columnIndex * rowIndex);
            EnLine l0 = new EnLine(p0, p1, _slopeLinePen);

            Vector mid = Vector.Middle(p0, p1);
            // The unit normal scaled to 0.1 moves the label just off the line's midpoint.
            Vector move = (Vector.Normalize((p1 - p0).Rotate(MathUtils.ToRadians(90))) * 0.1);
            Vector center = mid + move;
            
            EnText t0 = new EnText(string.Format("N1 = 1 : {0}", n1), center, 5, _commonFont, _slopeLineTextBrush)
            {
                Angle = MathUtils.ToDegrees((p1 - p0).Angle),
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Near,

            };
            layer.Add(l0);
            layer.Add(t0);
        }
        /// <summary>
        /// Places 5 rows of 2 unit kago. Row r starts at x = r * N1 and y = r, so with N1 = 0.5 the
        /// top row spans x 2 to 4 at heights 4 to 5. The pen and brush are made for each call and
        /// are not the _kagoPen fields.
        /// </summary>
        private void addKagoEntity(IEntityContainer<IEntity> layer)
        {
            double n1 = this.WorkData.N1;
            int rowKagoCount_ = 5;
            SharedObject<System.Drawing.Pen> kagoPen = new SharedObject<System.Drawing.Pen>(new System.Drawing.Pen(System.Drawing.Color.DarkSlateGray, 2));
            SharedObject<System.Drawing.Brush> kagoBrush = new SharedObject<System.Drawing.Brush>(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.DarkGray)));
            for (int rowIndex = 0; rowIndex < rowKagoCount_; rowIndex++)
            {
                for (int columnIndex = 0; columnIndex < 2; columnIndex++)
                {
                    EnPolygon kago = DrawingUtils.GetKagoPolygon(columnIndex + rowIndex * n1, rowIndex, 1, 1, kagoPen, kagoBrush);
                    layer.Add(kago);
                }
            }
        }
        private void addGroundEntity(IEntityContainer<IEntity> layer)
        {
            Vector p0 = new Vector(0, 0);
            Vector t1 = new Vector(-groundSize.Width / 2, 0);
            Vector t2 = new Vector(groundSize.Width, 0);
            Vector t3 = new Vector(0, -groundSize.Height);
            Vector t4 = new Vector(-groundSize.Width, 0);
            Vector t5 = new Vector(0, groundSize.Height);

            List<Vector> terrain = new List<Vector>();
            // Walks from (-100, 0) right to (100, 0), down to (100, -50), left to (-100, -50) and
            // up to (-100, 0), then appends the first point again. The top edge lies on y = 0.
            terrain.Add(p0 + t1);
            terrain.Add(terrain.Last() + t2);
            terrain.Add(terrain.Last() + t3);
            terrain.Add(terrain.Last() + t4);
            terrain.Add(terrain.Last() + t5);
            terrain.Add(terrain[0]);
            layer.Add(new EnPolygon(terrain, _terrainPen, _terrainBrush));
        }
    }

    public static class DrawingUtils
    {
        /// <summary>
        /// Returns a closed rectangle whose lower-left corner is (x, y). For x = 3.5, y = 3 and a
        /// size of 1, the corners are (3.5, 3), (3.5, 4), (4.5, 4), (4.5, 3) and then (3.5, 3)
        /// again.
        /// </summary>
        public static EnPolygon GetKagoPolygon(double x, double y, double width, double height,SharedObject<System.Drawing.Pen> pen, SharedObject<System.Drawing.Brush> brush)
        {
            Vector ta = new Vector(x, y);
            Vector tb = new Vector(x, y + height);
            Vector tc = new Vector(x + width, y + height);
            Vector td = new Vector(x + width, y);
            return new EnPolygon(new List<Vector>() { ta, tb, tc, td, ta }, pen, brush);
        }
    }
}
