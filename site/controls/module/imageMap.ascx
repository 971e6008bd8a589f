<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_module_imageMap" %>
<div id="divImageMap" runat="server" class="surface-imagemap" data-readonly="0">
    <canvas width="600" height="400"></canvas>
    <asp:HiddenField ID="hfPoints" runat="server" />
    <div class="surface-drawing-tools">
        <button type="button" class="btn btn-default btn-xs" data-imagemap="undo">undo last point</button>
        <button type="button" class="btn btn-default btn-xs" data-imagemap="clear">clear</button>
    </div>
</div>
