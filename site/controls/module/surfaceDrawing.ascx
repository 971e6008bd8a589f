<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_module_surfaceDrawing" %>
<div id="divDrawing" runat="server" class="surface-drawing" data-readonly="0">
    <canvas width="600" height="400"></canvas>
    <asp:HiddenField ID="hfDrawing" runat="server" EnableViewState="false" />
    <div class="surface-drawing-tools">
        <button type="button" class="btn btn-default btn-xs" data-drawing="clear">clear</button>
    </div>
</div>
