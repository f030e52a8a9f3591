using System;

/// <summary>
/// Camera behaviour that keeps the sphere given by its source in view.
/// </summary>
public class ShowSphere {
	private Func<Sphere> source;

	public ShowSphere(Func<Sphere> source) {
		this.source = source;
	}

	public Sphere sphere {
		get { return source(); }
	}
}
