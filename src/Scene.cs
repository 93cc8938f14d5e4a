using UnityEngine;

/// <summary>
/// Names the menu screens, including pause and options sub-screens, with None first so it is the
/// default value.
/// </summary>
public enum Scene
{
    None,
    Principal,
    Perfil,
    Indetificacion,
    PausePrincipal,
    PauseCargar,
    PauseGuardar,
    PauseGuardarNueva,
    PauseOpciones,
    PauseAudio,
    PauseVideo,
    PauseControles,
    Cargar,
    Opciones,
    OpcionesAudio,
    OpcionesVideo,
    OpcionesControles,
    Creditos
}
