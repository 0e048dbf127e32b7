namespace BellaZo.MelnoFen.Lib.Interfaces { public interface IControlDisplayTags { } }
