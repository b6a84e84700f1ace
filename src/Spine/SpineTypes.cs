/*
 * Declares the core skeletal runtime types: blend, mix and path modes, texture wrapping and
 * loading, an update contract that constraints extend with an Order, and transform flags.
 */
namespace Spine {
	public enum BlendMode {
		Normal,
		Additive,
		Multiply,
		Screen
	}

	public interface IUpdatable {
		void Update ();
	}

	public interface IConstraint : IUpdatable {
		int Order { get; }
	}

	public interface IHasRendererObject {
		object RendererObject { get; }
	}

	public enum MixDirection {
		In,
		Out
	}

	public enum MixPose {
		Setup,
		Current,
		CurrentLayered
	}

	public enum PositionMode {
		Fixed,
		Percent
	}

	public enum RotateMode {
		Tangent,
		Chain,
		ChainScale
	}

	public enum SpacingMode {
		Length,
		Fixed,
		Percent
	}

	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}

	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}

	/// <summary>
	/// The combined members reuse bits: OnlyTranslation, at 7, is NoRotationOrReflection 1 plus
	/// NoScale 2 plus bit 4, and NoScaleOrReflection, at 6, is NoScale 2 plus bit 4.
	/// </summary>
	[System.Flags]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6
	}
}
