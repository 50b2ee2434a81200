// Stand-in for the maker's drawing library Dorlevel.Drawing: the entity tree (paper view, partial views with their
// model-to-paper matrix, layers with their visibility) and the context entities are drawn with.
using System;
using System.Collections.Generic;
using System.Drawing;
using Dorlevel.Drawing.Matrix;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing
{
	/// <summary>Anything drawable; layers and views are entities too.</summary>
	public interface IEntity
	{
		void Draw(RenderContext context);
	}

	public interface IEntityContainer<T>
	{
		List<T> Entities { get; }
		void Add(T entity);
	}

	public interface IEnLayer : IEntity, IEntityContainer<IEntity>
	{
		string Caption { get; set; }
		SharedObject<bool> Visibled { get; }
	}

	public interface IEnPartialView : IEntity, IEntityContainer<IEntity>
	{
		string Caption { get; set; }

		/// <summary>Model to paper.</summary>
		IFixedMatrix2D Matrix { get; }

		/// <summary>Model to paper as the paper sees it (views are not nested here, so the same matrix).</summary>
		IFixedMatrix2D MatrixForPaper { get; }
	}

	public interface IEnPaperView : IEntity, IEntityContainer<IEntity>
	{
		string Caption { get; set; }
	}

	/// <summary>Entities drawn in the order they were added; hidden with Visibled.Value = false.</summary>
	public class EnLayer : IEnLayer
	{
		public EnLayer(string caption)
		{
			Caption = caption;
		}

		public string Caption { get; set; }
		public SharedObject<bool> Visibled { get; } = new SharedObject<bool>(true);
		public List<IEntity> Entities { get; } = new List<IEntity>();

		public void Add(IEntity entity)
		{
			Entities.Add(entity);
		}

		public void Draw(RenderContext context)
		{
			if (!Visibled.Value)
			{
				return;
			}
			foreach (var entity in Entities.ToArray())
			{
				entity.Draw(context);
			}
		}
	}

	/// <summary>A part of the paper whose entities are in model units, mapped to paper by Matrix.</summary>
	public class EnPartialView : IEnPartialView
	{
		private readonly FixedMatrix2D _matrix = new FixedMatrix2D();

		public string Caption { get; set; }
		public IFixedMatrix2D Matrix => _matrix;
		public IFixedMatrix2D MatrixForPaper => _matrix;
		public List<IEntity> Entities { get; } = new List<IEntity>();

		public void Add(IEntity entity)
		{
			Entities.Add(entity);
		}

		public void Draw(RenderContext context)
		{
			var inner = context.WithModelMatrix(_matrix);
			foreach (var entity in Entities.ToArray())
			{
				entity.Draw(inner);
			}
		}
	}

	/// <summary>The root of a renderer's tree; its own entities are in paper units.</summary>
	public class EnPaperView : IEnPaperView
	{
		public string Caption { get; set; }
		public List<IEntity> Entities { get; } = new List<IEntity>();

		public void Add(IEntity entity)
		{
			Entities.Add(entity);
		}

		public void Draw(RenderContext context)
		{
			foreach (var entity in Entities.ToArray())
			{
				entity.Draw(context);
			}
		}
	}

	/// <summary>The Graphics and the matrices an entity is drawn with.</summary>
	public class RenderContext
	{
		public RenderContext(Graphics graphics, IFixedMatrix2D screenMatrix, IFixedMatrix2D modelMatrix = null)
		{
			Graphics = graphics;
			ScreenMatrix = screenMatrix;
			ModelMatrix = modelMatrix;
		}

		public Graphics Graphics { get; }

		/// <summary>Paper to screen pixels.</summary>
		public IFixedMatrix2D ScreenMatrix { get; }

		/// <summary>Model to paper; null where entities are given in paper units.</summary>
		public IFixedMatrix2D ModelMatrix { get; }

		public RenderContext WithModelMatrix(IFixedMatrix2D modelMatrix)
		{
			return new RenderContext(Graphics, ScreenMatrix, modelMatrix);
		}

		public PointF ToScreen(Vector point)
		{
			var paper = ModelMatrix == null ? point : ModelMatrix.TransformPoint<Vector>(point);
			return ScreenMatrix.TransformPoint<PointF>(paper);
		}

		public double PixelsPerPaperUnit => ScreenMatrix.TransformWidth(1d);

		public double PixelsPerModelUnitX => PixelsPerPaperUnit * (ModelMatrix == null ? 1d : ModelMatrix.TransformWidth(1d));

		public double PixelsPerModelUnitY => ScreenMatrix.TransformHeight(1d) * (ModelMatrix == null ? 1d : ModelMatrix.TransformHeight(1d));

		/// <summary>Direction of model +y on the screen (-1 when the screen flips y).</summary>
		public float ScreenYSign
		{
			get
			{
				bool flips = ScreenMatrix.InvertsY ^ (ModelMatrix != null && ModelMatrix.InvertsY);
				return flips ? -1f : 1f;
			}
		}
	}
}
