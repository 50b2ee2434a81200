/*
 * Draws one quantity-basis sheet through a Cr5gen object: a title with the scale, a section view
 * of the blocks in the left half, a front view in the right half, a material table below them and
 * a plan view at the bottom. Draw stores its inputs in fields, then calls the section helpers in a
 * fixed order. Each helper after the title receives the heights returned before it and measures
 * down from the sheet top. Changing the call order therefore moves sections onto each other. Fixed
 * gaps and text sizes are scaled by cnvSizeFromMeter before they are used as distances, and every
 * text or line shape is closed with EntryShape.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Cad;
using System;
using System.Collections.Generic;

namespace Dorlevel.Applications.FutonKago.CadExport
{
    ///展開図を書く、描く
    public class CadDrawDevelopedView
    {
        public const double DIMLINE_LEN = 1.5;
        public const double DIMLINE_H_LEN = 1;
        public const double DIMLINE_LEFTV_DIM = 0.4;
        public const double LEFT_GROUND_LEN = 0.5;
        public const int DEGITNUM = 0;
        public const double STRSIZE = 3;
        /// <summary>
        /// Text size of the block numbers; passed as is to CreateText, and half of its converted
        /// size is added to the block's middle y when the number is placed.
        /// </summary>
        public const double NUM_STRSIZE = 6;
        /// <summary>
        /// Title text size; with TITLE_TOP_SPACE and TITLE_UNDER_SPACE it makes up the title band
        /// height that draw_Title returns.
        /// </summary>
        public const double TITLE_STR_SIZE = 12;
        public const double TITLE_UNDER_SPACE = 10;
        /// <summary>
        /// Gap from the sheet top down to the title anchor, converted before use; draw_Title also
        /// adds it back when placing the scale note.
        /// </summary>
        private const double TITLE_TOP_SPACE = 10;
        /// <summary>
        /// Text size of the scale note written to the right of the title.
        /// </summary>
        private const double SCALE_STR_SIZE = 10;

        /// <summary>
        /// Input data read by every drawing helper; it is set at the start of Draw, before any
        /// helper runs.
        /// </summary>
        private FutonKagoApplicationData m_data;
        private FutonKagoApplicationResultData m_resultData;
        /// <summary>
        /// Drawing target; every rectangle, line and text in this class is created through it.
        /// </summary>
        private Dorlevel.Cad.Cr5gen m_gcr5;
        /// <summary>
        /// Line types indexed by the LineType enum cast to int, so it must hold an entry for each
        /// value used here: Text, TableLine and Structure.
        /// </summary>
        private short[] m_linetype;
        /// <summary>
        /// Scale denominator: cnvSizeFromMeter multiplies by it, and the title prints it after
        /// "S=1:".
        /// </summary>
        public double m_scale;
        /// <summary>
        /// Sheet extent in model units; y grows upward, so each section is placed by subtracting
        /// heights from m_height.
        /// </summary>
        double m_width;
        double m_height;
        /// <summary>
        /// When true, each helper also draws a rectangle around the area it reserved; the
        /// constructor sets it to false.
        /// </summary>
        bool debugDisp;

        //---------------------------------
        //! コンストラクタ
        //---------------------------------
        public CadDrawDevelopedView()
        {
            // All real state comes from Draw; the constructor only clears the fields.
            m_data = null;
            m_resultData = null;
            m_gcr5 = null;
            m_linetype = null;
            m_scale = 0;
            debugDisp = false;
        }

        //---------------------------------
        //! 展開図の描画
        //---------------------------------
        public void Draw(FutonKagoApplicationData data, FutonKagoApplicationResultData resultData, Dorlevel.Cad.Cr5gen gcr5, short[] linetype, double scale, double mwidth, double mheight)
        {
            // Fields are overwritten on each call, so one instance can draw several sheets one
            // after another.
            m_data = data;
            m_resultData = resultData;
            m_gcr5 = gcr5;
            m_linetype = linetype;
            m_scale = scale;
            m_width = mwidth;
            m_height = mheight;
            // The title comes first because its band height decides where every later section
            // starts.
            double title_h = draw_Title();
            // The section view and the front view share the same lower edge below the title and
            // sit side by side, so the section view's height is not passed on.
            draw_Block(title_h);
            double front_h = draw_Front(title_h);
            // The material table starts below the front view, using front_h, which already
            // includes the front view's caption band.
            double material_h = draw_Material(title_h, front_h);
            // The plan view is placed below the title, front view and material table heights added
            // together.
            draw_Plane(title_h, front_h, material_h);
        }

        //---------------------------------
        //図面サイズに変換
        //---------------------------------
        private double cnvSizeFromMeter( double sz )
        {
            // Turns a size given in drawing units into model units at the current scale. Example:
            // scale 100, size 10 gives 1.
            return sz * m_scale / 1000;
        }
        //---------------------------------
        //実サイズに変換
        //---------------------------------
        private double cnvMeterFromSize( double meter )
        {
            // Inverse of cnvSizeFromMeter: a size of 1 at scale 100 gives 10.
            return meter * 1000 / m_scale;
        }

        //---------------------------------
        //! タイトル
        //---------------------------------
        private double draw_Title()
        {
            // Title and scale note go on the frame layer with the text line type; these properties
            // are set before the shapes are created.
            m_gcr5.SetPropLayer( (int)Layer.Frame );
            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
            //
            double x = m_width / 2;
            // Example at scale 100: the gap of 10 converts to 1, so the title anchor sits 1 below
            // the sheet top.
            double y = m_height - cnvSizeFromMeter( TITLE_TOP_SPACE );
            //タイトル
            m_gcr5.CreateText( "数量根拠図", x, y, TITLE_STR_SIZE, TITLE_STR_SIZE, TextOffset.MIDDLE, 0, 0 );
            m_gcr5.EntryShape();
            //本サイズ
            double title_h = cnvSizeFromMeter( TITLE_TOP_SPACE ) + cnvSizeFromMeter( TITLE_UNDER_SPACE ) + cnvSizeFromMeter( TITLE_STR_SIZE );
            // The scale note starts three converted title heights to the right of the centre,
            // clear of the centred title.
            double x2 = x + cnvSizeFromMeter( TITLE_STR_SIZE ) * 3.0;
            // The top gap cancels out, so y2 is always m_height minus the converted title height;
            // at scale 100 that is 1.2 below the sheet top.
            double y2 = y - cnvSizeFromMeter( TITLE_STR_SIZE ) + cnvSizeFromMeter( TITLE_TOP_SPACE );
            // Built from the double's default string form, e.g. scale 100 gives S=1:100.
            string scaleStr = "S=1:" + m_scale;
            m_gcr5.CreateText( scaleStr, x2, y2, SCALE_STR_SIZE, SCALE_STR_SIZE, TextOffset.TOP_LEFT, 0, 0 );
            m_gcr5.EntryShape();
            //
            if( debugDisp )
            {
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.TableLine ] );
                m_gcr5.DrawRectangle( 0, m_height - title_h, m_width, title_h );
            }

            // draw_Front and draw_Block both subtract this value from m_height to find where they
            // begin.
            return title_h;
        }

        //---------------------------------
        //! ブロック
        //---------------------------------
        private void draw_Block( double title_h )
        {
            // The width is found from the placement polygons below; the height is H1.
            double block_w = 0;
            double block_h = m_data.H1;
            //幅を決める
            for( var row = 0; row < m_resultData.KagoPlacementPolygons.Count; row++ )
            {
                for( var sec = 0; sec < m_resultData.KagoPlacementPolygons[ row ].Count; sec++ )
                {
                    // block_w ends as the largest X of any polygon point, in model units. It stays
                    // 0 when there are no polygons, leaving only the 0.5 added below.
                    block_w = Math.Max( block_w, m_resultData.KagoPlacementPolygons[ row ][ sec ].X );
                }
            }
            if( m_data.AddBottomBlock )
            {
                //下部に配置するブロックの大きさを加算する
                double bottomBlockW = m_resultData.KagoPlacementPolygons[ m_data.RowN[ 0 ] - 1 ][ 2 ].X + m_data.B;
                block_w = Math.Max( block_w, bottomBlockW );
            }
            // Adds 0.5 to the measured width before it is compared with half the sheet.
            block_w += 0.5;
            //図面用のブロック大きさ
            double cad_block_h = 20;
            // The caption band height and caption font are sheet sizes, converted where they are
            // used as distances; the same 20 and 10 are used in draw_Front.
            double cad_block_fontsize = 10;
            //タイトル位置を決める
            double sx = m_width / 4.0;
            // The caption x, sx, stays on the left quarter even when the blocks are shifted to end
            // at the sheet's middle.
            double sLeft = 0;
            // When the section fits in half the sheet it is centred on the left quarter; if not,
            // it is placed so it ends at the middle of the sheet.
            if( block_w <= m_width / 2 )
            {
                sLeft = ( m_width / 4.0 ) - ( block_w / 2.0 );
            }
            else
            {
                sLeft = ( m_width / 2 ) - block_w;
            }
            //開始位置を決める
            double sTop = m_height - title_h - block_h - cnvSizeFromMeter( cad_block_h );

            //ブロック割を書く
            m_gcr5.SetPropLayer( (int)Layer.Structure );
            // sTop, the blocks' lower edge, lies below the title band, the H1 height and the
            // caption band. Example at scale 100: m_height - title_h - H1 - 2.
            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
            // Only the first corner of each placement polygon is used; each block is drawn as a B
            // by H rectangle from there.
            for( var sec = 0; sec < m_resultData.KagoPlacementPolygons.Count; sec++ )
            {
                Dorlevel.Geometry.Vector pt = m_resultData.KagoPlacementPolygons[ sec ][ 0 ];
                // Polygon coordinates are added to (sLeft, sTop) without conversion, so they are
                // in the same model units as the sheet.
                m_gcr5.DrawRectangle( sLeft + pt.X, sTop + pt.Y, m_data.B, m_data.H );
                if( m_data.ReferenceBook == ReferencesBookType.TMY )
                {   //合い決めの線を描く
                    m_gcr5.CreateLine();
                    // For TMY the matching line runs up the block's full height H, at BG from its
                    // left side.
                    m_gcr5.AddPoint( sLeft + pt.X + m_data.BG, sTop + pt.Y );
                    m_gcr5.AddPoint( sLeft + pt.X + m_data.BG, sTop + pt.Y + m_data.H );
                    m_gcr5.EntryShape();
                }
            }
            if( m_data.AddBottomBlock )
            {
                // The extra block sits on the base line at RowN[0] widths from sLeft, not at a
                // polygon position.
                m_gcr5.DrawRectangle( sLeft + ( m_data.RowN[ 0 ] * m_data.B ), sTop, m_data.B, m_data.H );
            }

            //断面図タイトルを入れる
            m_gcr5.SetPropLayer( (int)Layer.Frame );
            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
            // Same formula as the front caption, so both captions share one height: middle of the
            // band above H1 plus half the font. At scale 100: sTop + H1 + 1 + 0.5.
            double titleY = sTop + block_h + cnvSizeFromMeter( cad_block_h ) / 2 + cnvSizeFromMeter( cad_block_fontsize ) / 2;
            m_gcr5.CreateText( "断面図", sx, titleY, cad_block_fontsize, cad_block_fontsize, TextOffset.MIDDLE, 0, 0 );
            m_gcr5.EntryShape();
            // Adds the caption band to block_h, but the value is used only by the debug frame.
            block_h += cnvSizeFromMeter( cad_block_h );
            if( debugDisp )
            {
                m_gcr5.SetPropLayer( (int)Layer.Structure );
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.TableLine ] );
                m_gcr5.DrawRectangle( sLeft, sTop, block_w, block_h );
            }
        }

        //---------------------------------
        //! 図面の正面部
        //---------------------------------
        private double draw_Front( double title_h )
        {
            // The caption band and font are sheet sizes, identical to those in draw_Block, so both
            // views use the same band.
            double block_h = 20;
            double cad_block_font = 10;

            double sx;
            double sy;
            sx = m_width / 4.0;
            // Numbers every existing block across all stages, rows and columns in order, with 0
            // for empty cells; the plan view counts the same way, so both views show matching
            // numbers.
            var fronetExistNum = new List<List<List<int>>>();
            // The counter runs on across stages and is never reset between them.
            int fcnt = 0;
            for( var stage = 0; stage < m_data.DepthExist.Count; stage++ )
            {
                fronetExistNum.Add( new List<List<int>>() );
                for( var tran = 0; tran < m_data.DepthExist[ stage ].Count; tran++ )
                {
                    fronetExistNum[ stage ].Add( new List<int>() );
                    for( var trai = 0; trai < m_data.DepthExist[ stage ][ tran ].Count; trai++ )
                    {
                        if( m_data.DepthExist[ stage ][ tran ][ trai ] )
                        {
                            fcnt++;
                            // Example: a stage with rows [true, false, true] and [true] gives [1,
                            // 0, 2] and [3], and the next stage continues from 4.
                            fronetExistNum[ stage ][ tran ].Add( fcnt );
                        }
                        else
                        {
                            fronetExistNum[ stage ][ tran ].Add( 0 );
                        }
                    }
                }
            }
            //正面図の大きさを計算する
            double front_w = m_data.L * m_data.DepthExist[ 0 ][ 0 ].Count;
            double front_h = m_data.H1;
            if( m_data.FrontStacking != FrontStackingType.straight )
            {
                // Staggered stacking shifts alternate stages by L/2, so half a length is added to
                // the reserved width.
                front_w += m_data.L / 2;
            }
            //正面図の左位置
            sx = m_width / 2;
            // A view that fits in half the sheet is centred on the right quarter; wider ones start
            // at the middle of the sheet.
            if( front_w <= m_width / 2 )
            {
                sx = ( m_width / 2 ) + ( m_width / 4 ) - ( front_w / 2 );
            }
            //正面図と平面図の開始位置を決める
            sy = m_height - title_h - front_h - cnvSizeFromMeter( block_h );
            //図面に描く
            //タイトル
            m_gcr5.CreateText( "正面図", m_width / 2 + m_width / 4, sy + front_h + cnvSizeFromMeter( block_h ) / 2 + cnvSizeFromMeter( cad_block_font ) / 2, cad_block_font, cad_block_font, TextOffset.MIDDLE, 0, 0 );
            // The caption is centred on the right quarter in the band above H1. sy is the same
            // lower edge as draw_Block's sTop, so both views share a base line.
            m_gcr5.EntryShape();
            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
            if( m_data.ReferenceBook == ReferencesBookType.Jakago )
            {
                //布団かご正面図
                for( var stage = 0; stage < m_data.DepthExist.Count; stage++ )
                {
                    // Stage 0 is drawn at the bottom, and each higher stage is raised by one H.
                    double fy = stage * m_data.H;
                    // The column count comes from row 0 of the stage, so every row must have at
                    // least that many entries.
                    for( var tran = 0; tran < m_data.DepthExist[ stage ][ 0 ].Count; tran++ )
                    {
                        bool found = false;
                        int idNum = 0;
                        // The front view looks along the rows, so several rows can cover the same
                        // column; only the first row with a block is drawn, and its number is the
                        // one shown, so blocks are not drawn twice.
                        for( var trai = 0; trai < m_data.DepthExist[ stage ].Count; trai++ )
                        {
                            found = m_data.DepthExist[ stage ][ trai ][ tran ];
                            if( found )
                            {
                                //ブロックをダブって引いている可能性があるため、解消
                                //重複している表示ブロック では最初に見つかったブロック採番だけ記入する
                                idNum = fronetExistNum[ stage ][ trai ][ tran ];
                                break;
                            }
                        }
                        if( found )
                        {
                            // The stage offset goes to setFirstLastSize, which may widen the first
                            // block and change the last one.
                            decimal depthOffset = m_data.calcJakagoDepthOffset( stage ); //縦方向図面にするときのオフセット
                            double first = m_data.L;
                            double last = m_data.L;
                            setFirstLastSize( ref first, ref last, depthOffset, stage );
                            // Block x in depth units: the first block sits at 0, the second starts
                            // after the first width, and later ones add L each. Example: first
                            // 1.3, L 2, tran 3 gives 1.3 + 2*2 = 5.3.
                            double fx = Math.Min( 1, tran ) * first + Math.Max( 0, ( tran - 1 ) ) * m_data.L;
                            // Inner blocks are L wide. Column 0 takes first, and the last column
                            // takes last. With a single column only first is used, because the
                            // tran == 0 test comes first.
                            double hakoW = m_data.L;
                            if( tran == 0 )
                            {
                                hakoW = first;
                            }
                            else if( tran == m_data.DepthExist[ stage ][ 0 ].Count - 1 )
                            {
                                hakoW = last;
                            }
                            bool isHidden = false;
                            m_gcr5.SetPropLayer( (int)Layer.Structure );
                            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                            // Jakago front view: a block whose right end is at or left of the left cut
                            // lies wholly in the cut-away zone.
                            if( fx + hakoW <= m_data.DepthEdgeCut[ stage ].Left )
                            {   //左辺カットよりも左側の場合 はブロック非表示
                                isHidden = true;
                            }
                            else if( m_data.DepthEdgeCut[ stage ].Left <= ( fx + hakoW ) && fx < m_data.DepthEdgeCut[ stage ].Left )
                            {   //左辺サイズを修正していけば、左辺がカットになる場合
                                // Example: Left 1.5, fx 1, hakoW 2. The block straddles the cut,
                                // so it shrinks by 0.5 to 1.5 and now starts at 1.5.
                                hakoW -= m_data.DepthEdgeCut[ stage ].Left - fx;
                                fx = m_data.DepthEdgeCut[ stage ].Left;
                            }

                            // The right cut is measured from DepthLength, so DepthLength - fx is
                            // the room left from this block's start to the far end; when that room
                            // is within the right cut the block is skipped.
                            if( m_data.DepthLength - fx <= m_data.DepthEdgeCut[ stage ].Right )
                            {   //右辺カットよりも右側の場合 はブロック非表示
                                isHidden = true;
                            }
                            else if( ( m_data.DepthLength - fx ) > m_data.DepthEdgeCut[ stage ].Right && m_data.DepthEdgeCut[ stage ].Right > m_data.DepthLength - ( fx + hakoW ) )
                            {   //右辺サイズを修整すれば、右辺がカットになる場合
                                // Example: DepthLength 10, Right 1, fx 8, hakoW 2. 10 - 8 = 2 > 1
                                // and 1 > 0, so hakoW loses 10 - 9 = 1 and ends at the cut.
                                hakoW -= ( fx + hakoW ) - ( m_data.DepthLength - m_data.DepthEdgeCut[ stage ].Right );
                            }
                            // Trimming from both sides can leave no width, so a block of zero or
                            // negative width is also skipped.
                            if( hakoW <= 0 )
                            {
                                isHidden = true;
                            }
                            if( !isHidden )
                            {
                                // fx is measured from sx, so a block trimmed on the left starts at
                                // sx plus the left cut.
                                m_gcr5.DrawRectangle( sx + fx, sy + fy, hakoW, m_data.H );
                            }

                            m_gcr5.SetPropLayer( (int)Layer.Number );
                            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
                            if( !isHidden )
                            {
                                // The number is centred on the trimmed width, so it stays inside
                                // the visible part of the block.
                                m_gcr5.CreateText( idNum.ToString(), sx + fx + hakoW / 2, sy + fy + m_data.H / 2 + cnvSizeFromMeter( NUM_STRSIZE ) / 2, NUM_STRSIZE, NUM_STRSIZE, TextOffset.MIDDLE, 0, 0 );
                            }
                            // EntryShape is called even when no text was created for a skipped
                            // block; the number is only written for blocks that are drawn.
                            m_gcr5.EntryShape();
                        }
                    }
                }
            }
            else
            {
                //ふとんかごではない図面、、、従来使っている図面
                for( var stage = 0; stage < m_data.DepthExist.Count; stage++ )
                {
                    double fy = stage * m_data.H;
                    for( var tran = 0; tran < m_data.DepthExist[ stage ][ 0 ].Count; tran++ )
                    {
                        bool found = false;
                        int idNum = 0;
                        for( var trai = 0; trai < m_data.DepthExist[ stage ].Count; trai++ )
                        {
                            found = m_data.DepthExist[ stage ][ trai ][ tran ];
                            if( found )
                            {
                                //ブロックをダブって引いている可能性があるため、解消
                                //重複している表示ブロック では最初に見つかったブロック採番だけ記入する
                                idNum = fronetExistNum[ stage ][ trai ][ tran ];
                                break;
                            }
                        }
                        if( found )
                        {
                            // Each column starts at a whole multiple of L before any stagger
                            // shift.
                            double fx = tran * m_data.L;
                            if( m_data.ReferenceBook != ReferencesBookType.Jakago )
                            {
                                // Example: L 2, column 3 on stage 1 with staggeredA gives fx = 6 +
                                // 1 = 7. staggeredB shifts the even stages instead, stage 0
                                // included.
                                if( m_data.FrontStacking == FrontStackingType.staggeredA )
                                {   //千鳥A型は図面をずらし、千面割に見せている
                                    if( stage % 2 == 1 )
                                    {
                                        fx += m_data.L / 2;
                                    }
                                }
                                else if( m_data.FrontStacking == FrontStackingType.staggeredB )
                                {   //千鳥B型
                                    if( stage % 2 == 0 )
                                    {
                                        fx += m_data.L / 2;
                                    }
                                }
                            }
                            else
                            {   //ふとんかごの正面はブロックサイズが異なるので、調整する
                                decimal depthOffset = m_data.calcJakagoDepthOffset( stage ); //縦方向図面にするときのオフセット
                                if( tran == 0 )
                                {
                                    // This branch only runs when ReferenceBook is not Jakago, so
                                    // the outer test above is always true here and this else is
                                    // never reached.
                                    fx = m_data.L - Convert.ToDouble( depthOffset );
                                }
                            }
                            m_gcr5.SetPropLayer( (int)Layer.Structure );
                            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                            // Blocks in this branch are always a full L by H, with no edge cuts
                            // applied.
                            m_gcr5.DrawRectangle( sx + fx, sy + fy, m_data.L, m_data.H );
                            m_gcr5.SetPropLayer( (int)Layer.Number );
                            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
                            // The number is placed at the block's centre, lifted by half the
                            // converted number size.
                            m_gcr5.CreateText( idNum.ToString(), sx + fx + m_data.L / 2, sy + fy + m_data.H / 2 + cnvSizeFromMeter( NUM_STRSIZE ) / 2, NUM_STRSIZE, NUM_STRSIZE, TextOffset.MIDDLE, 0, 0 );
                            m_gcr5.EntryShape();
                        }
                    }
                }
            }
            //
            front_h += cnvSizeFromMeter( block_h );
            if( debugDisp )
            {

                m_gcr5.SetPropLayer( (int)Layer.Structure );
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.TableLine ] );
                // The debug frame covers the reserved width and the height including the caption
                // band.
                m_gcr5.DrawRectangle( sx, sy, front_w, front_h );
            }

            // Returns H1 plus the caption band; draw_Material and draw_Plane place themselves from
            // this value.
            return front_h;
        }
        /// <summary>
        /// ブロックの1番目と最後の移動値を取得する <br />
        /// 前目をつめれいれるとき、ブロックの大きさにオフセット分を加える <br />
        /// 後をつめて入れる時に、ブロックの横寸法を書き換える。
        /// </summary>
        /// <param name="first"></param>
        /// <param name="last"></param>
        private void setFirstLastSize( ref double first, ref double last, decimal offset, int stage )
        {
            // Callers preset both values to L, and each branch changes only what it needs. A
            // layout or stacking that matches no branch leaves both at L.
            if( m_data.FrontLayout == FrontLayoutType.Evenly )
            {
                // Evenly widens both end blocks by the offset. Example: L 2, offset 0.3 gives 2.3
                // for each.
                first = m_data.L + Convert.ToDouble( offset );
                last = m_data.L + Convert.ToDouble( offset );
            }
            else if( m_data.FrontLayout == FrontLayoutType.LeftBase )
            {
                // In a left-based staggeredA layout, even stages keep a full first block, and odd
                // stages widen the first block by the offset.
                if( m_data.FrontStacking == FrontStackingType.staggeredA )
                {
                    if( stage % 2 == 0 )
                    {
                        // The last block takes the remainder of DepthLength over L, or a full L
                        // when it divides evenly. Example: DepthLength 9, L 2 gives last 1;
                        // DepthLength 8 gives 2.
                        last = m_data.DepthLength % m_data.L == 0 ? m_data.L : m_data.DepthLength % m_data.L;
                    }
                    else
                    {
                        // Example: DepthLength 9, L 2, offset 0.5. first is 2.5; 6.5 % 2 = 0.5, so
                        // last is 0.5, and 2.5 + 3 × 2 + 0.5 = 9.
                        first = m_data.L + Convert.ToDouble( offset );
                        // Once the enlarged first block is taken off, the remainder of what is
                        // left sets the last width, so the row still adds up to DepthLength.
                        last = ( m_data.DepthLength - first ) % m_data.L == 0 ? m_data.L : ( m_data.DepthLength - first ) % m_data.L;
                    }
                }
                else if( m_data.FrontStacking == FrontStackingType.staggeredB )
                {
                    // The same rules as staggeredA, with even and odd stages swapped.
                    if( stage % 2 == 0 )
                    {
                        first = m_data.L + Convert.ToDouble( offset );
                        last = ( m_data.DepthLength - first ) % m_data.L == 0 ? m_data.L : ( m_data.DepthLength - first ) % m_data.L;
                    }
                    else
                    {
                        last = m_data.DepthLength % m_data.L == 0 ? m_data.L : m_data.DepthLength % m_data.L;
                    }
                }
                else if( m_data.FrontStacking == FrontStackingType.straight )
                {
                    // Straight left-based rows keep first at L and put the remainder in the last
                    // block.
                    last = m_data.DepthLength % m_data.L == 0 ? m_data.L : m_data.DepthLength % m_data.L;
                }
            }
            else if( m_data.FrontLayout == FrontLayoutType.RightBase )
            {
                if( m_data.FrontStacking == FrontStackingType.staggeredA )
                {
                    // On a right-based staggeredA layout every stage widens the first block, and
                    // only odd stages halve the last one.
                    first = m_data.L + Convert.ToDouble( offset );
                    if( stage % 2 == 1 )
                    {
                        // On the shifted stages of a right-based layout the last block is half a
                        // length, matching the L/2 stagger.
                        last = m_data.L / 2;    //前詰め配置の場合に、後寸法を書き換える。
                    }
                }
                else if( m_data.FrontStacking == FrontStackingType.staggeredB )
                {
                    // staggeredB widens the first block on every stage and halves the last block
                    // on even stages.
                    first = m_data.L + Convert.ToDouble( offset );
                    if( stage % 2 == 0 )
                    {
                        last = m_data.L / 2;    //前詰め配置の場合に、後寸法を書き換える。
                    }
                }
                else if( m_data.FrontStacking == FrontStackingType.straight )
                {
                    // Straight right-based rows put the remainder block at the front, not the
                    // back.
                    first = m_data.DepthLength % m_data.L == 0 ? m_data.L : m_data.DepthLength % m_data.L;
                }
            }
            return;
        }

        //---------------------------------
        //! 材料表
        //---------------------------------
        private double draw_Material( double title_h, double front_h )
        {
            double material_h = 0;
            // The material area starts directly under the front view: sheet top minus the title
            // and front heights.
            double sy = m_height - title_h - front_h;
            // Margin above and below the table, in sheet units; it is converted and used twice.
            double under_space = 20;    //下側余裕スペース

            //材料表の大きさを求める
            CadDrawMaterialTable materialTable = new CadDrawMaterialTable();
            // The table size is unknown until CalcSize fills tableWidth and material_h through
            // ref, so it must run before any position is worked out.
            double tableWidth = 0;
            // Afterwards sy drops by the table height and two converted margins (4 at scale 100).
            // The table is drawn centred across the sheet at y = sy + material_h + one margin, one
            // margin below the front view.
            materialTable.CalcSize( ref tableWidth, ref material_h, m_data, m_scale );
            //開始位置を求める
            sy -= material_h;
            //下側余裕スペース用
            sy -= ( cnvSizeFromMeter( under_space ) * 2 );  //最上と最下を空ける
            //材料表図面を書く
            materialTable.Draw( m_data, m_resultData, m_gcr5,
                ( m_width - tableWidth ) / 2, sy + material_h + cnvSizeFromMeter( under_space ), m_linetype, m_scale );

            //余裕スペースの寸法を足しこむ
            material_h += cnvSizeFromMeter( under_space ) * 2;
            if( debugDisp )
            {
                m_gcr5.SetPropLayer( (int)Layer.Structure );
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.TableLine ] );
                m_gcr5.DrawRectangle( 0, sy, m_width, material_h );
            }

            // The returned height includes both margins, so the plan view starts below the lower
            // margin.
            return material_h;
        }

        //---------------------------------
        //! 図面の平面部
        //---------------------------------
        private double draw_Plane( double title_h, double front_h, double material_h )
        {
            double plane_h = 0;
            // The plan view starts below the title, front view and material table.
            double sy = m_height - title_h - front_h - material_h;
            double under_space = 10;    //余裕スペース
            // Vertical gap between stages in sheet units; at scale 100 it converts to 2.
            double setback = 20;    //段ごとに空ける間隔
            // Text size for the plan caption and the stage labels; its converted value is also the
            // caption's height on the sheet.
            double hakoNumCadW = 10;//段番号の文字サイズ
            //
            m_gcr5.SetPropLayer( (int)Layer.Frame );
            m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
            // Drops by the caption height so the "平面図" text sits above the first tier.
            sy -= cnvSizeFromMeter( hakoNumCadW );
            m_gcr5.CreateText( "平面図", m_width / 2.0 + m_width / 4.0, sy + cnvSizeFromMeter( hakoNumCadW ), hakoNumCadW, hakoNumCadW, TextOffset.MIDDLE, 0, 0 );
            m_gcr5.EntryShape();
            // One converted margin is left under the caption before the first stage is drawn.
            sy -= cnvSizeFromMeter( under_space );
            //図面の中心を考慮開始位置を調整する
            double plane_w = m_data.L * m_data.DepthExist[ 0 ][ 0 ].Count;
            if( m_data.FrontStacking != FrontStackingType.straight )
            {
                plane_w += m_data.L / 2;
            }
            double sx = m_width / 2;
            if( plane_w <= m_width / 2 )
            {
                sx = ( m_width / 2 ) + ( m_width / 4 ) - ( plane_w / 2 );
            }
            //布団かごの個数をカウントし連番をつける
            var planeExistNum = new List<List<List<int>>>(); //DepthExistと同じ構造で個数分の連番の値を入れる
            // Counts in the same order as fronetExistNum in draw_Front, so a block has the same
            // number in both views.
            int cnt = 0;    //個数のカウンタ
            for( var stage = 0; stage < m_data.DepthExist.Count; stage++ )
            {
                planeExistNum.Add( new List<List<int>>() );
                for( var tran = 0; tran < m_data.DepthExist[ stage ].Count; tran++ )
                {
                    planeExistNum[ stage ].Add( new List<int>() );
                    for( var trai = 0; trai < m_data.DepthExist[ stage ][ tran ].Count; trai++ )
                    {
                        if( m_data.DepthExist[ stage ][ tran ][ trai ] )
                        {
                            cnt++;
                            planeExistNum[ stage ][ tran ].Add( cnt );
                        }
                        else
                        {
                            planeExistNum[ stage ][ tran ].Add( 0 );
                        }
                    }
                }
            }

            //平面図を描く
            //図面に描く
            if( m_data.ReferenceBook != ReferencesBookType.Jakago )
            {
                //ブロック描画
                m_gcr5.SetPropLayer( (int)Layer.Structure );
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                //布団かご 従来の平の布団かご
                for( var stage = m_data.DepthExist.Count - 1; stage > -1; stage-- )
                {
                    // Stages run from the highest down, so the top stage appears highest on the
                    // sheet and stage 0 lowest.
                    m_gcr5.SetPropLayer( (int)Layer.Frame );
                    m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
                    // The stage label is right-aligned one label height to the left of the plan's
                    // left edge, at the stage's upper edge.
                    m_gcr5.CreateText( "(" + ( stage + 1 ).ToString() + "段目)", sx - cnvSizeFromMeter( hakoNumCadW ), sy, hakoNumCadW, hakoNumCadW, TextOffset.RIGHT, 0, 0 );
                    m_gcr5.EntryShape();
                    // Rows also run from last to first, so row 0 is lowest within each stage.
                    for( var tran = m_data.DepthExist[ stage ].Count - 1; tran > -1; tran-- )
                    {
                        // Each row moves the cursor down by B and adds B to the height; the
                        // rectangle is drawn at the new sy, so its bottom edge is there.
                        plane_h += m_data.B;
                        sy -= m_data.B;
                        double fx = 0;
                        // Same stagger as the front view: staggeredA shifts odd stages by L/2, and
                        // staggeredB shifts even stages by L/2.
                        if( m_data.FrontStacking == FrontStackingType.staggeredA && stage % 2 == 1 )
                        {   //千鳥A型は図面をずらし、千面割に見せている
                            fx = m_data.L / 2;
                        }
                        else if( m_data.FrontStacking == FrontStackingType.staggeredB && stage % 2 == 0 )
                        {   //千鳥B型
                            fx = m_data.L / 2;
                        }
                        for( var train = 0; train < m_data.DepthExist[ stage ][ tran ].Count; train++ )
                        {
                            if( m_data.DepthExist[ stage ][ tran ][ train ] )
                            {
                                m_gcr5.SetPropLayer( (int)Layer.Structure );
                                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                                // Each block is L long by B deep, placed by its column index from
                                // sx plus the stagger.
                                m_gcr5.DrawRectangle( sx + fx + ( train * m_data.L ), sy, m_data.L, m_data.B );
                                if( m_data.ReferenceBook == ReferencesBookType.TMY )
                                {   //合い決めの線を描く
                                    m_gcr5.CreateLine();
                                    // The matching line is drawn at BG above the bottom of the
                                    // row, across the length of the block.
                                    m_gcr5.AddPoint( sx + fx + ( train * m_data.L ), sy + m_data.BG );
                                    m_gcr5.AddPoint( sx + fx + ( train * m_data.L ) + m_data.L, sy + m_data.BG );
                                    m_gcr5.EntryShape();
                                }
                                // The number comes from planeExistNum for the same stage, row and
                                // column.
                                string numStr = planeExistNum[ stage ][ tran ][ train ].ToString();
                                m_gcr5.SetPropLayer( (int)Layer.Number );
                                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
                                m_gcr5.CreateText( numStr, sx + fx + m_data.L / 2 + ( train * m_data.L ), sy + m_data.B / 2 + cnvSizeFromMeter( NUM_STRSIZE ) / 2, NUM_STRSIZE, NUM_STRSIZE, TextOffset.MIDDLE, 0, 0 );
                                m_gcr5.EntryShape();
                            }
                        }
                    }
                    //間隔を空ける
                    plane_h += cnvSizeFromMeter( setback );
                    // Both the running height and the cursor advance by the setback after each
                    // stage.
                    sy -= cnvSizeFromMeter( setback );
                }
            }
            else
            {
                //ブロック描画
                m_gcr5.SetPropLayer( (int)Layer.Structure );
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                //布団かご:布団かごの場合ブロックを調整を行う
                for( var stage = m_data.DepthExist.Count - 1; stage > -1; stage-- )
                {
                    m_gcr5.SetPropLayer( (int)Layer.Structure );
                    m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
                    // In this branch the label is put on the structure layer, with the text line
                    // type set just before.
                    m_gcr5.CreateText( "(" + ( stage + 1 ).ToString() + "段目)", sx - cnvSizeFromMeter( hakoNumCadW ), sy, hakoNumCadW, hakoNumCadW, TextOffset.RIGHT, 0, 0 );

                    m_gcr5.EntryShape();
                    for( var tran = m_data.DepthExist[ stage ].Count - 1; tran > -1; tran-- )
                    {
                        // As in the other branch, each row lowers the cursor by B before its
                        // blocks are drawn.
                        plane_h += m_data.B;
                        sy -= m_data.B;
                        //fx は平面の順画面にするときのブロック前方向のオフセット基準値
                        double fx = 0;
                        for( var train = 0; train < m_data.DepthExist[ stage ][ tran ].Count; train++ )
                        {
                            decimal currentHakoOffset = m_data.calcJakagoDepthOffset( stage ); //縦方向図面にするときのオフセット
                            double first = m_data.L;
                            double last = m_data.L;
                            // The end sizes depend only on the stage. fx then follows the same
                            // rule as draw_Front's Jakago branch and is recomputed from the column
                            // index each time.
                            setFirstLastSize( ref first, ref last, currentHakoOffset, stage );
                            //平面での前後ブロックの大きさから基準値を導き出す
                            fx = Math.Min( 1, train ) * first + Math.Max( 0, ( train - 1 ) ) * m_data.L;
                            // Inner blocks are L wide; column 0 uses first, and the last column,
                            // judged by row 0's count, uses last.
                            double hakoW = m_data.L; //ブロック幅
                            if( train == 0 )
                            {
                                hakoW = first;
                            }
                            else if( train == m_data.DepthExist[ stage ][ 0 ].Count - 1 )
                            {
                                hakoW = last;
                            }
                            bool isHidden = false; //非表示にするかどうか
                            // Only existing blocks are checked and drawn; empty cells create no
                            // shape and no number.
                            if( m_data.DepthExist[ stage ][ tran ][ train ] )
                            {
                                // Edge cuts are applied per stage exactly as in draw_Front, so the
                                // plan and front views trim blocks the same way.
                                if( fx + hakoW <= m_data.DepthEdgeCut[ stage ].Left )
                                {   //左辺カットよりも左側の場合 はブロック非表示
                                    isHidden = true;
                                }
                                else if( m_data.DepthEdgeCut[ stage ].Left <= ( fx + hakoW ) && fx < m_data.DepthEdgeCut[ stage ].Left )
                                {   //左辺サイズを修正していけば、左辺がカットになる場合
                                    hakoW -= m_data.DepthEdgeCut[ stage ].Left - fx;
                                    fx = m_data.DepthEdgeCut[ stage ].Left;
                                }
                                if( m_data.DepthLength - fx <= m_data.DepthEdgeCut[ stage ].Right )
                                {   //右辺カットよりも右側の場合 はブロック非表示
                                    isHidden = true;
                                }
                                else if( ( m_data.DepthLength - fx ) > m_data.DepthEdgeCut[ stage ].Right && m_data.DepthEdgeCut[ stage ].Right > m_data.DepthLength - ( fx + hakoW ) )
                                {   //右辺サイズを修整すれば、右辺がカットになる場合
                                    hakoW -= ( fx + hakoW ) - ( m_data.DepthLength - m_data.DepthEdgeCut[ stage ].Right );
                                }
                                if( hakoW <= 0 )
                                {
                                    isHidden = true;
                                }
                                //図面を描く
                                m_gcr5.SetPropLayer( (int)Layer.Structure );
                                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                                // A block that is hidden or trimmed to zero width creates no
                                // rectangle.
                                if( isHidden == false )
                                {
                                    m_gcr5.DrawRectangle( sx + fx, sy, hakoW, m_data.B );
                                }
                                // A block hidden by the cuts still keeps its number in
                                // planeExistNum, so the numbers shown can skip values.
                                string numStr = planeExistNum[ stage ][ tran ][ train ].ToString();
                                m_gcr5.SetPropLayer( (int)Layer.Number );
                                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Text ] );
                                //文字を描く
                                if( isHidden == false )
                                {
                                    m_gcr5.CreateText( numStr, sx + fx + hakoW / 2, sy + m_data.B / 2 + cnvSizeFromMeter( NUM_STRSIZE ) / 2, NUM_STRSIZE, NUM_STRSIZE, TextOffset.MIDDLE, 0, 0 );
                                }
                                // EntryShape is called once per existing block, whether or not
                                // text was created.
                                m_gcr5.EntryShape();
                            }
                        }

                    }
                    //間隔を空ける
                    plane_h += cnvSizeFromMeter( setback );
                    sy -= cnvSizeFromMeter( setback );
                }

            }

            // The returned height adds the caption and the spacing; nothing uses the result of
            // draw_Plane.
            plane_h += cnvSizeFromMeter( hakoNumCadW );
            //余裕スペースを足しこむ
            plane_h += cnvSizeFromMeter( under_space );
            // plane_h now also includes the caption and the margin, so the debug frame covers the
            // whole plan area.
            if( debugDisp )
            {
                m_gcr5.SetPropLayer( (int)Layer.Structure );
                m_gcr5.SetPropLineType( m_linetype[ (int)LineType.Structure ] );
                m_gcr5.DrawRectangle( 0, sy, m_width, plane_h );
            }

            // The height is returned to Draw, which does not use it.
            return plane_h;
        }

    }
}
