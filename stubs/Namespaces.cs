namespace DG.Tweening { class StandInMarker { } }
namespace tDataStorage { class StandInMarker { } }
